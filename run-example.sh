#!/usr/bin/env bash
# Starts the stand-in server and the Viewer example against it, under Mono (on a virtual display
# where there is none); the server stops when the window closes. Arguments go on to the Viewer,
# for example a camera's name.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build CytaVikSdk.slnx -v q -nologo
export TZDIR="$PWD/stubs/TimeZones"
HTTP_PORT=${HTTP_PORT:-18080} EXPORT_PORT=${EXPORT_PORT:-18554}
mono stubs/NordevanServer/bin/Debug/net48/NordevanServer.exe "$HTTP_PORT" "$EXPORT_PORT" < /dev/null &
server=$!
trap 'kill $server' EXIT
sleep 2
viewer=(mono examples/Viewer/bin/Debug/net48/Viewer.exe "http://127.0.0.1:$HTTP_PORT" operator operator "$@")
if [ -n "${DISPLAY:-}" ]; then "${viewer[@]}"; else xvfb-run -a "${viewer[@]}"; fi
