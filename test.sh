#!/usr/bin/env bash
# Builds Back end, starts it with its stand-ins (start.sh), runs all tests and prints "N passed, N failed".
set -e
cd "$(dirname "$0")"
bash start.sh
trap 'bash start.sh stop' EXIT
packages=$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')
mkdir -p tests/results
set +e
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/MinoLor.Fss.Tests/bin/MinoLor.Fss.Tests.dll -parallel none -xml tests/results/results.xml
rc=$?
passed=$(grep -o '<assembly [^>]*' tests/results/results.xml | grep -o 'passed="[0-9]*"' | grep -o '[0-9]*')
failed=$(grep -o '<assembly [^>]*' tests/results/results.xml | grep -o 'failed="[0-9]*"' | grep -o '[0-9]*')
echo "${passed:-0} passed, ${failed:-0} failed"
exit $rc
