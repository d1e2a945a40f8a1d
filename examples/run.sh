#!/usr/bin/env bash
# Builds the stand-in warehouse server and the example, starts the server on 127.0.0.1,
# runs the example against it, and stops the server.
set -e
cd "$(dirname "$0")/.."
port=${PORT:-8765}
dotnet build stubs/WarehouseServer -c Release -v q -nologo
dotnet build examples/Example -c Release -v q -nologo
mono stubs/WarehouseServer/bin/Release/net48/WarehouseServer.exe "$port" &
server=$!
trap 'kill $server' EXIT
sleep 1
xvfb-run -a mono examples/Example/bin/Release/net48/Example.exe "http://127.0.0.1:$port/api"
