#!/usr/bin/env bash
# Starts the program with the internet stand-in (stubs/internet.py, serving stubs/internet/) as its way to
# the internet, trusting the stand-in's certificate for this run only. Run `dotnet build src` first.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=${PORT:-8765}
run=$(mktemp -d)
python3 "$here/stubs/internet.py" "$port" "$here/stubs/internet" "$run/cert.pem" &
standin=$!
trap 'kill $standin; rm -rf "$run"' EXIT
while [ ! -e "$run/cert.pem" ]; do
    kill -0 $standin
    sleep 0.2
done
export XDG_CONFIG_HOME=$run
cert-sync --quiet --user "$run/cert.pem"
http_proxy=http://127.0.0.1:$port https_proxy=http://127.0.0.1:$port MONO_IOMAP=all \
    mono "$here/src/bin/Debug/net48/quran.exe"
