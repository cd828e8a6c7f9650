#!/usr/bin/env bash
# Starts the example host with what the plug-in needs under Mono: the Evernote service stand-in
# (started unless one already listens on 18080; it keeps running, with its account, for the next
# commands), http_proxy pointing at it, its certificate trusted, the help viewer stand-in, and the
# PresentationFramework stand-in beside the plug-in. Without a display it runs under Xvfb.
#   usage: bash example/run.sh [--lang LCID] [--settings DIR] COMMAND ...
set -eu
root="$(cd "$(dirname "$0")/.." && pwd)"
out=$(dotnet build "$root/example/Scan2EvernoteHost" -v q -nologo 2>&1) || { echo "$out" >&2; exit 1; }
cert-sync --user "$root/stubs/evernote-cert.pem" > /dev/null
if ! (exec 3<> /dev/tcp/127.0.0.1/18080) 2> /dev/null; then
  setsid python3 "$root/stubs/evernote_service.py" --port 18080 >> "${TMPDIR:-/tmp}/evernote_service.log" 2>&1 &
  until (exec 3<> /dev/tcp/127.0.0.1/18080) 2> /dev/null; do sleep 0.2; done
fi
export http_proxy=http://127.0.0.1:18080 MONO_IOMAP=all MONO_HELP_VIEWER="$root/stubs/helpviewer.sh"
host=(mono "$root/example/Scan2EvernoteHost/bin/Debug/net48/Scan2EvernoteHost.exe" "$@")
if [ -n "${DISPLAY:-}" ]; then "${host[@]}"; else xvfb-run -a "${host[@]}"; fi
