#!/bin/sh
# Builds the program and starts it as on the handheld: Czech culture, backslash paths mapped,
# on the display when there is one, else on a virtual one (Xvfb).
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q
cd src/bin/Debug/net48
export LANG=cs_CZ.UTF-8 MONO_IOMAP=all
if [ -n "$DISPLAY" ]; then
    mono MelveTro.exe "$@"
else
    xvfb-run -a -s "-screen 0 640x480x24" mono MelveTro.exe "$@"
fi
