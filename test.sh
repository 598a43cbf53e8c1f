#!/usr/bin/env bash
# Builds everything (native stand-ins in stubs/, then the solution) and runs all tests under Mono and Xvfb, in the
# runner's own process (a separate agent process now and then failed while closing down).
set -e
cd "$(dirname "$0")"
make -s -C stubs
dotnet build FTS.slnx -nologo -v q -clp:ErrorsOnly
runner=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')nunit.consolerunner/3.16.3/tools/nunit3-console.exe
status=0
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" bin/FTS.Tests.dll --inprocess --result=bin/TestResult.xml "$@" || status=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
r = ET.parse('bin/TestResult.xml').getroot()
print(f"{r.get('passed')} passed, {r.get('failed')} failed")
PY
exit $status
