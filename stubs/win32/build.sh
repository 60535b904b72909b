#!/usr/bin/env bash
# Builds the stand-in for the user32/gdi32 functions (bin/libwin32.so) and maps those DLLs to it
# for the assemblies that import them: Common.dll and CommonClientWindowsHelpers.dll get a mono
# dllmap file (<assembly>.config) beside them, in each folder given as argument, by default the
# program's and the tests' output folders that exist. Mono maps gdi32.dll to libgdiplus for every
# assembly (/etc/mono/config), which lacks these functions; an assembly's own map comes first.
set -euo pipefail
HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
ROOT="$(cd "$HERE/../.." && pwd)"
LIB="$HERE/bin/libwin32.so"

mkdir -p "$HERE/bin"
gcc -shared -fPIC -O2 -Wall -o "$LIB" "$HERE/win32.c" -ldl -lpthread

if [ $# -eq 0 ]; then
	for dir in "$ROOT/003_RemoteSupport/bin/Debug/net48" "$ROOT/tests/bin/Debug/net48"; do
		if [ -d "$dir" ]; then set -- "$@" "$dir"; fi
	done
fi
for dir in "$@"; do
	for assembly in Common.dll CommonClientWindowsHelpers.dll; do
		cat > "$dir/$assembly.config" <<CONFIG
<configuration>
	<dllmap dll="i:user32.dll" target="$LIB" os="!windows" />
	<dllmap dll="i:gdi32.dll" target="$LIB" os="!windows" />
</configuration>
CONFIG
	done
done
