#!/usr/bin/env bash
# Builds everything, prepares the stand-ins, and runs all tests against them.
source "$(dirname "${BASH_SOURCE[0]}")/lib.sh"

install_packages
prepare_certificates
build_all
# The tests need the server's test-only routes, so a server left by the start command is replaced.
stop_server
start_server --test-routes
trap stop_server EXIT
export PATH="$ROOT/stubs/bin:$PATH"
xvfb-run -a dotnet test "$ROOT/tests/RemoteSupport.Tests.csproj" -nologo --no-build
