# Settings of the scripts: the ports on this machine and the database.
SQLSERVER_PORT=${SQLSERVER_PORT:-14330}
SITE_PORT=${SITE_PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
PG_DATABASE=${PG_DATABASE:-cms}
PG_USER=${PG_USER:-cms}
PG_PASSWORD=${PG_PASSWORD:-cms}
