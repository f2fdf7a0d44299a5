#!/usr/bin/env bash
# Prepares the stand-ins that the wizard and its tests use (see README): builds the Outlook
# stand-in as Outlook 2013 (15), 2003 (11) and 2000 (9) into stubs/Outlook/bin/<version>, and
# registers version 15 as the installed Outlook.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)

for version in 15 11 9; do
  dotnet build "$here/Outlook/Outlook.csproj" -nologo -v q -c Release -p:Version=$version.0 \
    -p:IntermediateOutputPath=obj/$version/ -o "$here/Outlook/bin/$version"
done
mono "$here/Outlook/bin/15/OUTLOOK.exe" /regserver
