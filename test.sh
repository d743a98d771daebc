#!/usr/bin/env bash
# Builds everything, starts the web program with its database (scripts/start-web.sh, stopped at
# the end) and runs all tests; installs what a new machine lacks first.
# Prints the xunit summary and a last line "N passed, N failed"; exits non-zero on any failure.
set -u
cd "$(dirname "$0")"
bash scripts/install.sh || { echo "install failed"; exit 1; }
export MONO_IOMAP=all
dotnet build Solution.sln -nologo -v q || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
# The web program, started as its start command starts it (scripts/start-web.sh: the database, the
# site behind nginx, the SMTP sink), for the data-layer and site tests; stopped at the end.
bash scripts/start-web.sh >/tmp/lorderia-web-$$.log 2>&1 &
web=$!
trap 'kill $web; wait $web; rm -f /tmp/lorderia-web-$$.log' EXIT
until grep -q "^Open http" /tmp/lorderia-web-$$.log; do
  kill -0 $web 2>/dev/null || { cat /tmp/lorderia-web-$$.log; echo "web program start failed"; echo "0 passed, 1 failed"; exit 1; }
  sleep 1
done
# The Briderix example serves the upload tests on 127.0.0.1:8090, as the README starts it.
bash 001_Briderix/example/start.sh || { echo "example failed to start"; echo "0 passed, 1 failed"; exit 1; }
trap 'bash 001_Briderix/example/start.sh stop; kill $web; wait $web; rm -f /tmp/lorderia-web-$$.log' EXIT
nuget=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
mono "$nuget/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none | tee /tmp/xunit-$$.log
rc=${PIPESTATUS[0]}
line=$(grep "Tests  Total:" /tmp/xunit-$$.log | tail -1)
rm -f /tmp/xunit-$$.log
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
[ -z "$line" ] && { total=0; failed=1; errors=0; skipped=0; }
echo "$((total - failed - errors - skipped)) passed, $((failed + errors)) failed"
[ "$rc" = 0 ] && [ -n "$line" ] && [ "$((failed + errors))" = 0 ]
