#!/usr/bin/env bash
# Builds the program, the engine stand-in and the tests, then runs the tests under Mono and Xvfb
# (arguments go to the xunit runner, e.g. -class Britenix.Tests.MainWindowTests).
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Britenix.Tests.csproj -nologo -v q -c Release || exit 1
out=tests/bin/Release/net48
if [ -f stubs/QPSCLdo/QPSCLdo.c ]; then
  gcc -shared -fPIC -o "$out/libQPSCLdo.so" stubs/QPSCLdo/QPSCLdo.c || exit 1
fi
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
log=$(mktemp)
# Mono now and then aborts natively before the summary (seen on a fresh machine): one more run then.
for try in 1 2; do
  MONO_IOMAP=all xvfb-run -a mono "$runner" "$out/Britenix.Tests.dll" -noshadow "$@" 2>&1 | tee "$log"
  rc=${PIPESTATUS[0]}
  line=$(grep -E "Total: [0-9]+" "$log" | tail -1)
  [ -n "$line" ] && break
done
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
if [ -z "$line" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit $rc
