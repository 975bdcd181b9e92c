#!/usr/bin/env bash
# Starts the server stand-in and the program together. Type the console-screen commands (README)
# here; commands for the server stand-in go to it from another terminal:
#   echo "stop TC1" >> server.cmd
set -e
cd "$(dirname "$0")/.."
dotnet build GameTerminal.slnx -v q -nologo >/dev/null
bash start/printer.sh || echo "printer stand-in not available: printing is off"
: > server.cmd
tail -f server.cmd | mono stubs/GameServer/bin/Debug/net48/GameServer.exe > server.log 2>&1 &
trap 'pkill -P $$ 2>/dev/null' EXIT
export WEB_HOST=${WEB_HOST:-127.0.0.1:8080}
sleep 1
mono start/bin/Debug/net48/Start.exe 2> player.log
