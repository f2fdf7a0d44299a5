#!/usr/bin/env bash
# Prepares the stand-ins that the wizard and its tests use (see README). Run it as root: it
# writes the machine's registry and certificate store. Running it again is harmless.
# Outlook: builds the stand-in as Outlook 2013 (15), 2003 (11) and 2000 (9) into
# stubs/Outlook/bin/<version>, and registers version 15 as the installed Outlook. An open Outlook under Mono:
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

# The hosted Exchange server: a self-signed certificate for localhost, trusted by the system
# store (and so by Mono), and server.py on 127.0.0.1 at the port of the RpcHttpsServerFqdn
# setting, started unless it runs already. Its requests are logged in stubs/owa/run/access.log.
run="$here/owa/run"
mkdir -p "$run"
# Mono's store keeps the first certificate of a subject: each new one gets a subject of its own.
if [ ! -f "$run/localhost.crt" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost/O=Exchange stand-in $(date +%s%N)" \
    -addext subjectAltName=DNS:localhost \
    -keyout "$run/localhost.key" -out "$run/localhost.crt" 2>/dev/null
fi
if ! cmp -s "$run/localhost.crt" /usr/local/share/ca-certificates/owa-stand-in.crt; then
  cp "$run/localhost.crt" /usr/local/share/ca-certificates/owa-stand-in.crt
  update-ca-certificates --fresh >/dev/null 2>&1
fi
port=$(sed -n 's/.*key="RpcHttpsServerFqdn" value="[^":]*:\([0-9]*\)".*/\1/p' "$here/../src/WELVILIA/App.config")
if ! { [ -f "$run/server.pid" ] && kill -0 "$(cat "$run/server.pid")" 2>/dev/null; }; then
  nohup python3 "$here/owa/server.py" "$port" "$run" >/dev/null 2>>"$run/access.log" &
  echo $! > "$run/server.pid"
  for _ in $(seq 50); do
    (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
    sleep 0.1
  done
fi
