#!/usr/bin/env bash
# Prepares the stand-ins that the wizard and its tests use (see README): builds the Outlook
# stand-in as Outlook 2013 (15), 2003 (11) and 2000 (9) into stubs/Outlook/bin/<version>, and
# registers version 15 as the installed Outlook. An open Outlook under Mono:
#   stubs/Outlook/bin/OUTLOOK stubs/Outlook/bin/15/OUTLOOK.exe   (runs until its input ends)
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)

for version in 15 11 9; do
  dotnet build "$here/Outlook/Outlook.csproj" -nologo -v q -c Release -p:Version=$version.0 \
    -p:IntermediateOutputPath=obj/$version/ -o "$here/Outlook/bin/$version"
done
# Mono names a process after its runtime binary: a copy of the runtime named OUTLOOK runs the
# stand-in as a process named OUTLOOK, as the wizard's check for an open mail client looks for it.
cp -f "$(readlink -f "$(command -v mono)")" "$here/Outlook/bin/OUTLOOK"
mono "$here/Outlook/bin/15/OUTLOOK.exe" /regserver
