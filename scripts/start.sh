#!/bin/bash
# Starts the example site: installs what is needed, creates the CMS database with its sample data
# on PostgreSQL, builds, starts the SQL Server stand-in, fastcgi-mono-server4 with the site in
# example/, and nginx in front of it on 127.0.0.1:$SITE_PORT, then prints the address.
set -e
cd "$(dirname "$0")/.."
. scripts/settings.sh
bash scripts/stop.sh
bash scripts/setup.sh
bash scripts/sqlserver.sh

fastcgi-mono-server4 /applications=/:"$PWD/example" /socket=tcp:127.0.0.1:$FASTCGI_PORT \
    > /tmp/cms-fastcgi.log 2>&1 &
echo $! > /tmp/cms-fastcgi.pid

cat > /tmp/cms-nginx.conf <<CONF
worker_processes 1;
pid /tmp/cms-nginx.pid;
error_log /tmp/cms-nginx-error.log;
events { }
http {
    access_log off;
    charset utf-8;
    server {
        listen 127.0.0.1:$SITE_PORT;
        root $PWD/example;
        index Default.aspx;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_index Default.aspx;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
    }
}
CONF
nginx -c /tmp/cms-nginx.conf

for i in $(seq 1 60); do
    if curl -sf -o /dev/null "http://127.0.0.1:$SITE_PORT/Default.aspx"; then
        echo "The example site is at http://127.0.0.1:$SITE_PORT/"
        exit 0
    fi
    sleep 1
done
echo "the example site did not answer; see /tmp/cms-fastcgi.log and /tmp/cms-nginx-error.log" >&2
exit 1
