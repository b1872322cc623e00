#!/usr/bin/env bash
# Starts the web service stand-in and GalnoTra, with the other stand-ins of stubs/ on PATH;
# where there is no display, under Xvfb with icewm as window manager and notification area.
# Arguments go to the program.
set -e
cd "$(dirname "$0")"
dotnet build src -c Release -v q -nologo
export PATH="$PWD/stubs:$PATH"
python3 stubs/RSService.py 2>/dev/null &
SERVICE=$!
trap 'kill $SERVICE 2>/dev/null' EXIT
if [ -z "$DISPLAY" ]; then
  xvfb-run -a -s "-screen 0 1024x768x24" sh -c 'icewm >/dev/null 2>&1 & exec mono src/bin/Release/net48/talnenor.exe "$@"' sh "$@"
else
  mono src/bin/Release/net48/talnenor.exe "$@"
fi
