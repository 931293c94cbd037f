#!/usr/bin/env bash
# Starts Evredex Analytics under Mono, with the web sites' stand-in (stubs/Sites) as its HTTP proxy.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Evredex.sln -nologo -v q
port=${SITES_PORT:-8118}
mono stubs/Sites/bin/Debug/net48/Sites.exe "$port" &
sites=$!
trap 'kill $sites 2>/dev/null' EXIT
export http_proxy=http://127.0.0.1:$port
cd 001_EvredexAnalitics/bin/Debug/net48
mono Evredex.Analytics.exe "$@"
