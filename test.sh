#!/bin/bash
# Builds everything and runs all tests under Mono and Xvfb, in the Chinese code page the client
# expects. Mono's WinForms keeps per-thread state across the many modal windows the tests open,
# so each test class runs in a test host of its own.
cd "$(dirname "$0")"
export LANG=zh_CN.GBK LC_ALL=zh_CN.GBK MONO_IOMAP=all JQ_SMTP_HOST=127.0.0.1 JQ_SMTP_PORT=25
export DOTNET_CLI_UI_LANGUAGE=en DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
# One X server for the whole run. It picks a free display itself and writes its number once it
# takes connections. Without -noreset it resets whenever its last client leaves, and a test host
# that connected during the reset found no display.
shown=$(mktemp)
Xvfb -displayfd 3 -screen 0 1280x800x24 -nolisten tcp -noreset 3>"$shown" 2>/dev/null &
trap "kill $!; rm -f $shown" EXIT
for i in $(seq 100); do [ -s "$shown" ] && break; sleep 0.1; done
[ -s "$shown" ] || { echo "Xvfb did not start"; exit 1; }
export DISPLAY=:$(cat "$shown")
dotnet build tests/DeviceDecode.Tests || exit 1
passed=0; failed=0
for cls in $(grep -ho 'public class [A-Za-z]*Tests\b' tests/DeviceDecode.Tests/*.cs | awk '{print $3}'); do
  out=$(dotnet test tests/DeviceDecode.Tests --no-build --blame-hang-timeout 120s \
        --filter "FullyQualifiedName~DeviceDecode.Tests.$cls." "$@" 2>&1)
  echo "$out" | grep -v '^\s*$'
  p=$(echo "$out" | sed -n 's/.*Passed: *\([0-9]*\),.*/\1/p' | tail -1)
  f=$(echo "$out" | sed -n 's/.*Failed: *\([0-9]*\),.*/\1/p' | tail -1)
  [ -z "$p" ] && f=$((${f:-0} + 1))
  passed=$((passed + ${p:-0})); failed=$((failed + ${f:-0}))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
