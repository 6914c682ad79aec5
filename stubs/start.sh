#!/usr/bin/env bash
# Starts the API server replacement (stubs/ApiServer, its output on stderr) and the device stand-in
# (stubs/AndroidDevice) running the app; the device reads its commands from stdin.
# Usage: bash stubs/start.sh   or   printf 'screen\nquit\n' | bash stubs/start.sh
set -e
cd "$(dirname "$0")/.."
port=${ZALVADEX_PORT:-5080}
dotnet build stubs/ApiServer/ApiServer.csproj -nologo -v q -clp:ErrorsOnly >&2
dotnet build stubs/AndroidDevice/AndroidDevice.csproj -nologo -v q -clp:ErrorsOnly >&2
dotnet run --no-build --project stubs/ApiServer -- --urls "http://127.0.0.1:$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 100); do (echo >"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.2; done
ZALVADEX_API_URI="http://127.0.0.1:$port/" dotnet run --no-build --project stubs/AndroidDevice
