#!/bin/bash
# Builds the program and the ticket server stand-in, starts the stand-in on 127.0.0.1:7100
# (the address in the shipped MelveTro.conf) and the program as on the handheld: Czech
# culture, backslash paths mapped, on the display when there is one, else on a virtual one
# (Xvfb). The stand-in stops when the program ends.
set -e
cd "$(dirname "$0")"
dotnet build stubs/server -nologo -v q
mkdir -p stubs/server/files
mono stubs/server/bin/Debug/net48/TicketServer.exe 7100 "$PWD/stubs/server/files" $SERVER_OPTIONS &
server=$!
trap 'kill $server' EXIT
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/7100) 2>/dev/null && break; sleep 0.2; done
cd src/bin/Debug/net48
export LANG=cs_CZ.UTF-8 MONO_IOMAP=all
if [ -n "$DISPLAY" ]; then
    mono MelveTro.exe "$@"
else
    xvfb-run -a -s "-screen 0 640x480x24" mono MelveTro.exe "$@"
fi
