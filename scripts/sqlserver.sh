#!/bin/bash
# Starts the SQL Server stand-in (stubs/SqlServer) in the background on 127.0.0.1:$SQLSERVER_PORT,
# handing statements to the CMS database on PostgreSQL, and waits until it listens.
cd "$(dirname "$0")/.."
. scripts/settings.sh
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll "$SQLSERVER_PORT" "$PG_CONNECTION" > /tmp/sqlserver-standin.log 2>&1 &
echo $! > /tmp/sqlserver-standin.pid
for i in $(seq 1 50); do
    (exec 3<>/dev/tcp/127.0.0.1/$SQLSERVER_PORT) 2>/dev/null && exit 0
    sleep 0.2
done
echo "the SQL Server stand-in did not start:" >&2
cat /tmp/sqlserver-standin.log >&2
exit 1
