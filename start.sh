#!/usr/bin/env bash
# Builds, starts the game server stand-in on 127.0.0.1:18080 unless it is running already (it keeps its
# users in memory, so it stays up for the next start) and runs the Player, which reads its commands from
# standard input. Extra arguments go to the Player (e.g. --data DIR).
set -e
cd "$(dirname "$0")"
dotnet build Game.slnx -v q -nologo > /dev/null
if ! (exec 3<>/dev/tcp/127.0.0.1/18080) 2>/dev/null; then
  nohup dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll 18080 > GameServer.log 2>&1 &
  echo "GameServer started (pid $!), its log in GameServer.log"
  sleep 1
fi
dotnet stubs/Player/bin/Debug/net10.0/Player.dll "$@"
