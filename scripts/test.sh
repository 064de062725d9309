#!/bin/bash
# Installs what is needed, builds, and runs the tests.
set -e
cd "$(dirname "$0")/.."
bash scripts/setup.sh
dotnet test BRATALOR.CMS.slnx --no-build -nologo
