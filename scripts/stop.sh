#!/bin/bash
# Stops what scripts/start.sh started.
for pid in /tmp/cms-nginx.pid /tmp/cms-fastcgi.pid /tmp/sqlserver-standin.pid; do
    [ -f $pid ] && kill $(cat $pid) 2>/dev/null
    rm -f $pid
done
exit 0
