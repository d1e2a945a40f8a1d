#!/usr/bin/env bash
# Builds the library and the tests, then runs every test with xunit's console runner under Mono
# inside a virtual X display (WinForms needs one).
set -e
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -c Release -v q -nologo
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" tests/bin/Release/net48/Tests.dll -noshadow -parallel none "$@"
