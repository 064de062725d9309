#!/bin/bash
# Installs what the build, the tests and the example need, starts PostgreSQL, creates the CMS
# database anew from src/Database/CMS.sql with the sample data of example/SampleData.sql, and builds.
set -e
cd "$(dirname "$0")/.."
. scripts/settings.sh

need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v pg_ctlcluster >/dev/null || need="$need postgresql"
command -v nginx >/dev/null || need="$need nginx"
command -v fastcgi-mono-server4 >/dev/null || need="$need mono-fastcgi-server4"
if [ -n "$need" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi

cluster=$(pg_lsclusters -h | awk 'NR==1 {print $1, $2}')
pg_ctlcluster $cluster start 2>/dev/null || pg_ctlcluster $cluster status >/dev/null
runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 <<SQL
DROP DATABASE IF EXISTS $PG_DATABASE WITH (FORCE);
DO \$\$ BEGIN
  IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = '$PG_USER') THEN
    CREATE ROLE $PG_USER LOGIN PASSWORD '$PG_PASSWORD';
  END IF;
END \$\$;
CREATE DATABASE $PG_DATABASE OWNER $PG_USER;
SQL
PGPASSWORD=$PG_PASSWORD psql -q -v ON_ERROR_STOP=1 -h localhost -U $PG_USER -d $PG_DATABASE \
    -f src/Database/CMS.sql -f example/SampleData.sql

dotnet build BRATALOR.CMS.slnx -nologo -v q
