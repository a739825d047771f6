#!/bin/sh
# Builds the program, the stand-ins and the tests, then runs the tests under Mono.
set -e
cd "$(dirname "$0")"
dotnet build VellaTia.slnx -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=tests/VellaTia.Tests/bin/Debug/net48
export MONO_IOMAP=all
status=0
# One class at a time: the stress test takes every thread-pool worker, and the loopback HTTP
# test running beside it then times out.
mono "$runner" "$out/VellaTia.Tests.dll" -noshadow -parallel none > "$out/test-output.txt" 2>&1 || status=$?
cat "$out/test-output.txt"
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$out/test-output.txt" |
    { read total errors failed skipped && echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"; }
exit $status
