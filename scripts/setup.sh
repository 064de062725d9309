#!/bin/bash
# Installs what the build, the tests and the example need, and builds everything.
set -e
cd "$(dirname "$0")/.."
. scripts/settings.sh

need=""
command -v mono >/dev/null || need="$need mono-complete"
if [ -n "$need" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi

dotnet build BRATALOR.CMS.slnx -nologo -v q
