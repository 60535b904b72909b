#!/usr/bin/env bash
# Builds everything, prepares the stand-ins, and runs all tests against them.
source "$(dirname "${BASH_SOURCE[0]}")/lib.sh"

install_packages
prepare_certificates
provide_windows_environment
build_all
# The tests need the server's test-only routes, so a server left by the start command is replaced.
stop_server
start_server --test-routes
trap stop_server EXIT
export PATH="$ROOT/stubs/bin:$PATH"
set +e
xvfb-run -a dotnet test "$ROOT/tests/RemoteSupport.Tests.csproj" -nologo --no-build | tee "$STATE/test.log"
status=${PIPESTATUS[0]}
# The plain closing line: counts from the runner's summary.
sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\),.*/Tests: \2 passed, \1 failed/p' "$STATE/test.log" | tail -1
exit "$status"
