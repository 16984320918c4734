#!/usr/bin/env bash
# The README's test command: builds the solution and runs the xunit tests under Mono, with the
# player's tests on a virtual display where there is no display.
set -euo pipefail
cd "$(dirname "$0")"
export TZDIR="$PWD/stubs/TimeZones"
if [ -z "${DISPLAY:-}" ]; then
  exec xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test CytaVikSdk.slnx
fi
dotnet test CytaVikSdk.slnx
