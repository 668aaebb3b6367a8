#!/bin/bash
# Builds everything and runs all tests under Mono, in the Chinese code page the client expects.
cd "$(dirname "$0")"
export LANG=zh_CN.GBK LC_ALL=zh_CN.GBK MONO_IOMAP=all JQ_SMTP_HOST=127.0.0.1 JQ_SMTP_PORT=25 DOTNET_CLI_UI_LANGUAGE=en DOTNET_CLI_TELEMETRY_OPTOUT=1
exec xvfb-run -a -s "-screen 0 1280x800x24" dotnet test tests/DeviceDecode.Tests --blame-hang-timeout 120s "$@"
