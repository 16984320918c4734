#!/usr/bin/env bash
# The README's test command: builds the solution and runs the xunit tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet test CytaVikSdk.slnx
