#!/bin/bash
# Installs what is needed, creates the database, builds, starts the SQL Server stand-in, runs the
# tests and stops the stand-in.
set -e
cd "$(dirname "$0")/.."
bash scripts/setup.sh
bash scripts/sqlserver.sh
trap 'kill $(cat /tmp/sqlserver-standin.pid) 2>/dev/null' EXIT
dotnet test BRATALOR.CMS.slnx --no-build -nologo 2>&1 | tee /tmp/test-output.log
status=${PIPESTATUS[0]}
# The runner's summary as one plain line: N passed, N failed.
grep -E "^(Passed|Failed)!" /tmp/test-output.log | sed -E 's/.*Failed: +([0-9]+), Passed: +([0-9]+).*/\2 passed, \1 failed/'
exit $status
