#!/usr/bin/env bash
# Builds the compiled stand-ins, starts the web service stand-in and GalnoTra, with the other
# stand-ins of stubs/ on PATH and System Restore's on LD_LIBRARY_PATH;
# where there is no display, under Xvfb with icewm as window manager and notification area.
# Arguments go to the program.
set -e
cd "$(dirname "$0")"
dotnet build src -c Release -v q -nologo
stubs/build.sh
mkdir -p stubs/out
export PATH="$PWD/stubs:$PATH" LD_LIBRARY_PATH="$PWD/stubs${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" STUBS_OUT="$PWD/stubs/out"
python3 stubs/RSService.py 2>/dev/null &
SERVICE=$!
trap 'kill $SERVICE 2>/dev/null' EXIT
if [ -z "$DISPLAY" ]; then
  xvfb-run -a -s "-screen 0 1024x768x24" sh -c 'icewm >/dev/null 2>&1 & exec mono src/bin/Release/net48/talnenor.exe "$@"' sh "$@"
else
  mono src/bin/Release/net48/talnenor.exe "$@"
fi
