#!/usr/bin/env bash
# Builds everything and runs all the tests under Mono and Xvfb, against an Evernote service
# stand-in of their own, which it starts (on port 18081, with a 1 MB monthly upload limit) and stops.
# It builds before http_proxy points at the stand-in, so the package restore does not go through it.
set -eu
cd "$(dirname "$0")/.."
dotnet build Scan2Evernote2.slnx
cert-sync --user stubs/evernote-cert.pem > /dev/null
python3 stubs/evernote_service.py --port 18081 --upload-limit 1048576 > "${TMPDIR:-/tmp}/evernote_service_tests.log" 2>&1 &
service=$!
trap 'kill $service' EXIT
until (exec 3<> /dev/tcp/127.0.0.1/18081) 2> /dev/null; do sleep 0.2; done
kill -0 $service
export http_proxy=http://127.0.0.1:18081 MONO_IOMAP=all
xvfb-run -a dotnet test Scan2Evernote2.slnx --no-build "$@"
