#!/usr/bin/env bash
# Builds the program and its tests, then runs every test under Mono, inside Xvfb for the tests
# that open windows. Prints "N passed, N failed" and exits non-zero on a failure or a broken build.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build Almeto/Application/Almeto.Application.csproj -c Release -o out/app -nologo -v q
dotnet build tests/Almeto.Tests.csproj -c Release -o out/tests -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
rm -f out/tests/results.xml
set +e
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" out/tests/Almeto.Tests.dll -noappdomain -parallel none -xml out/tests/results.xml "$@"
status=$?
set -e
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse('out/tests/results.xml').getroot().find('assembly')
total, failed = int(a.get('total')), int(a.get('failed')) + int(a.get('errors', 0))
print(f"{total - failed - int(a.get('skipped'))} passed, {failed} failed, {a.get('skipped')} skipped")
PY
exit $status
