#!/usr/bin/env bash
# Starts the app with what it needs from stubs/: the server replacement on a free local port, the
# http_proxy setting pointed at it, and the data folder. Typed commands are read from standard input
# (or pass --script FILE); --scene NAME opens another scene first.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ElraNix.sln -c Release -v q -nologo -clp:ErrorsOnly >&2
export ELRANIX_DATA="${ELRANIX_DATA:-$PWD/.data}"
port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1",0)); print(s.getsockname()[1])')
dotnet stubs/Server/bin/Release/net10.0/Server.dll --urls "http://127.0.0.1:$port" > "${SERVER_LOG:-/dev/stderr}" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.1; done
export http_proxy="http://127.0.0.1:$port" no_proxy=""
dotnet bin/Release/net10.0/ElraNix.dll "$@"
