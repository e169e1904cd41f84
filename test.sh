#!/usr/bin/env bash
# Builds the whole solution and runs the tests under Mono (in a virtual X display when there is none: the add-in's
# start uses WinForms timers).
set -e
cd "$(dirname "$0")"
dotnet build SlideProof.sln -nologo -v q
export MONO_IOMAP=all
x=; [ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null && x="xvfb-run -a"
$x mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/Tests.dll -parallel none
