# Settings of the scripts: the ports on this machine and the database. The connection strings in
# example/web.config and tests/BRATALOR.CMS.Tests/App.config name the same ports and database.
SQLSERVER_PORT=${SQLSERVER_PORT:-14330}
SITE_PORT=${SITE_PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
PG_DATABASE=${PG_DATABASE:-cms}
PG_USER=${PG_USER:-cms}
PG_PASSWORD=${PG_PASSWORD:-cms}
PG_CONNECTION="Host=localhost;Port=5432;Database=$PG_DATABASE;Username=$PG_USER;Password=$PG_PASSWORD"
