#!/usr/bin/env bash
# ./run.sh start: serves the CAM report page at http://127.0.0.1:8080/MarkMod/IndividualStudentCamReport.aspx
# ./run.sh test:  the same, then runs tests/MarkMod.Tests against it and stops the servers.
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
state=$root/obj/run
url=http://127.0.0.1:8080/MarkMod/IndividualStudentCamReport.aspx

if ! command -v mono >/dev/null || ! command -v fastcgi-mono-server4 >/dev/null || ! command -v nginx >/dev/null || ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mono-fastcgi-server4 nginx postgresql
fi

service postgresql start
su postgres -c "psql -tc \"select 1 from pg_roles where rolname = 'cam'\"" | grep -q 1 || su postgres -c "psql -c \"create role cam login password 'cam'\""
su postgres -c "psql -tc \"select 1 from pg_database where datname = 'cam'\"" | grep -q 1 || su postgres -c "createdb -O cam cam"
PGPASSWORD=cam PGOPTIONS="-c client_min_messages=warning" psql -q -h 127.0.0.1 -U cam -d cam -v ON_ERROR_STOP=1 -f db/cam.sql

dotnet build src/MarkMod.csproj

mkdir -p "$state"
cat > "$state/nginx.conf" <<EOF
daemon off;
pid $state/nginx.pid;
error_log $state/nginx.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        location / {
            root $root/src;
            fastcgi_pass 127.0.0.1:9000;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
EOF
fastcgi-mono-server4 /applications=/:"$root/src/" /socket=tcp:127.0.0.1:9000 > "$state/mono.log" 2>&1 &
mono_pid=$!
nginx -c "$state/nginx.conf" &
nginx_pid=$!
trap 'kill $mono_pid $nginx_pid 2>/dev/null' EXIT

for i in $(seq 60); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' "$url")" = 200 ] && break
    [ "$i" = 60 ] && { echo "the page did not answer"; cat "$state/mono.log"; exit 1; }
    sleep 2
done

if [ "${1:-}" = test ]; then
    dotnet test tests/MarkMod.Tests
else
    echo "Serving $url"
    wait
fi
