#!/bin/sh
# Stand-in for Windows' help viewer, which can't be had here. Mono's Help.ShowHelp runs the program
# named in MONO_HELP_VIEWER with the help file's path: this turns the backslashes HelpView writes
# into slashes and opens the file with xchm when there is a display.
path=$(printf '%s' "$1" | tr '\\' '/')
if [ -n "${DISPLAY:-}" ]; then
  exec xchm "$path"
fi
echo "help file: $path" >&2
