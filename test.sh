#!/usr/bin/env bash
# Builds every part, then runs the tests under Mono and Xvfb with a home and a temp folder of their own.
# The last line it prints is "N passed, N failed"; it exits non-zero when a test fails.
set -u
cd "$(dirname "$0")"
dotnet build TelteRio.slnx -v quiet -nologo || exit 1

runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
scratch=$(mktemp -d)
mkdir -p "$scratch/home" "$scratch/tmp"
HOME="$scratch/home" TMPDIR="$scratch/tmp" xvfb-run -a -s "-screen 0 1024x768x24" \
  mono "$runner" tests/TelteRio.Tests/bin/Debug/net48/TelteRio.Tests.dll -noshadow -parallel none -xml "$scratch/results.xml"
status=$?

count() { grep -o "<assembly [^>]*" "$scratch/results.xml" 2>/dev/null | grep -o " $1=\"[0-9]*\"" | tr -dc 0-9; }
passed=$(count passed); failed=$(count failed); errors=$(count errors)
echo "Log: $scratch/home/.config/BririTor/TelteRio.Tests.log"
echo "${passed:-0} passed, $(( ${failed:-0} + ${errors:-0} + (status != 0 && ${failed:-0} == 0 ? 1 : 0) )) failed"
exit $status
