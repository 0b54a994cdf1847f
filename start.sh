#!/usr/bin/env bash
# Builds, starts the game server stand-in on 127.0.0.1:18080 and the Player; the Player reads its
# commands from standard input. Extra arguments go to the Player (e.g. --data DIR).
set -e
cd "$(dirname "$0")"
dotnet build Game.slnx -v q -nologo > /dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll 18080 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
dotnet stubs/Player/bin/Debug/net10.0/Player.dll "$@"
