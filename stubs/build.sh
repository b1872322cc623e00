#!/bin/sh
# Builds the compiled stand-ins: System Restore (libsrclient.so, here in stubs/) and the update
# installer, which the web service stand-in serves from RSService/updates/ under the names of two
# of scan.xml's three updates. network-driver.exe stays missing there, so its download fails.
set -e
cd "$(dirname "$0")"
gcc -shared -fPIC -o libsrclient.so srclient.c
mkdir -p RSService/updates
mcs -nologo -out:RSService/updates/display-driver.exe installer.cs
cp RSService/updates/display-driver.exe RSService/updates/media-player.exe
