#!/usr/bin/env bash
# Starts the program from its output folder (its working folder), with the stand-in server,
# under Xvfb when there is no display. Arguments pass through (/lite, /id X /password Y, ...).
# FOLDER=<dir> runs it from its own copy of the output folder.
source "$(dirname "${BASH_SOURCE[0]}")/lib.sh"

install_packages
prepare_certificates
register_browser_stand_in
provide_windows_environment
if [ -f "$ROOT/stubs/server/StandInServer.csproj" ]; then
	build_all
	start_server || echo "continuing without the stand-in server" >&2
else
	dotnet build "$ROOT/RemoteSupport.sln" -nologo -v q
fi
export PATH="$ROOT/stubs/bin:$PATH"
# With FOLDER=<dir>, the program runs from its own copy of the output folder (refreshed, its
# settings kept): another computer to this one, with its own settings and machine ID.
if [ -n "${FOLDER:-}" ]; then
	mkdir -p "$FOLDER"
	tar -C "$OUT" --exclude=./settings -cf - . | tar -C "$FOLDER" -xf -
	OUT="$FOLDER"
fi
cd "$OUT"
if [ -z "${DISPLAY:-}" ]; then
	exec xvfb-run -a mono RemoteSupport.exe "$@"
else
	exec mono RemoteSupport.exe "$@"
fi
