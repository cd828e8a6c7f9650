#!/usr/bin/env bash
# Builds everything and runs all the tests under Mono and Xvfb, against the Evernote service
# stand-in, which it starts (with a 1 MB monthly upload limit) and stops.
set -eu
cd "$(dirname "$0")/.."
cert-sync --user stubs/evernote-cert.pem > /dev/null
python3 stubs/evernote_service.py --port 18080 --upload-limit 1048576 > "${TMPDIR:-/tmp}/evernote_service.log" 2>&1 &
service=$!
trap 'kill $service' EXIT
until (exec 3<> /dev/tcp/127.0.0.1/18080) 2> /dev/null; do sleep 0.2; done
export http_proxy=http://127.0.0.1:18080 MONO_IOMAP=all
xvfb-run -a dotnet test Scan2Evernote2.slnx "$@"
