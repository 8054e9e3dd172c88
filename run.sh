#!/usr/bin/env bash
# bash run.sh start : build, load a fresh database (db/schema.sql, db/sample.sql) into a PostgreSQL
#                     cluster of its own, start fastcgi-mono-server4 behind nginx on 127.0.0.1:8080
# bash run.sh test  : start as above, run the tests in tests/, then stop
# bash run.sh stop  : stop the site and the database
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
DATA=$ROOT/data
PGPORT=55432
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
export MONO_IOMAP=all

as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }

stop() {
    [ -f "$DATA/nginx.pid" ] && nginx -p "$DATA" -c "$DATA/nginx.conf" -s stop 2>/dev/null || true
    [ -f "$DATA/mono.pid" ] && kill "$(cat "$DATA/mono.pid")" 2>/dev/null || true
    [ -f "$DATA/pg/postmaster.pid" ] && as_postgres "$PGBIN/pg_ctl" -D "$DATA/pg" -m fast stop >/dev/null || true
    rm -f "$DATA/nginx.pid" "$DATA/mono.pid"
}

start() {
    stop
    dotnet build src/Web.csproj -nologo -v q
    rm -rf "$DATA" src/PDF src/Errorlog
    mkdir -p "$DATA/tmp" src/Errorlog
    [ "$(id -u)" = 0 ] && chown postgres "$DATA"
    as_postgres "$PGBIN/initdb" -D "$DATA/pg" -U postgres -A trust >/dev/null
    as_postgres "$PGBIN/pg_ctl" -D "$DATA/pg" -l "$DATA/pg/server.log" -w \
        -o "-p $PGPORT -c listen_addresses=127.0.0.1 -k $DATA/pg" start >/dev/null
    psql -q -h 127.0.0.1 -p $PGPORT -U postgres -c "CREATE DATABASE cas"
    psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p $PGPORT -U postgres -d cas -f db/schema.sql -f db/sample.sql

    cat > "$DATA/nginx.conf" <<CONF
worker_processes 1;
pid $DATA/nginx.pid;
error_log $DATA/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $DATA/tmp;
    fastcgi_temp_path $DATA/tmp;
    server {
        listen 127.0.0.1:8080;
        root $ROOT/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9071;
        }
    }
}
CONF
    nohup fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:9071 \
        > "$DATA/mono.log" 2>&1 & echo $! > "$DATA/mono.pid"
    nginx -p "$DATA" -c "$DATA/nginx.conf"
    for _ in $(seq 60); do
        curl -sf -o /dev/null http://127.0.0.1:8080/SignIn.axd && break
        sleep 1
    done
    curl -sf -o /dev/null http://127.0.0.1:8080/SignIn.axd || { echo "the site did not start; see $DATA/mono.log" >&2; exit 1; }
    echo "Sign in:   http://127.0.0.1:8080/SignIn.axd?HoCode=HO1&PHCode=PH1&UserCode=U1&UserName=Ravi"
    echo "Print:     http://127.0.0.1:8080/Pharmacy/PrintPharmacy.aspx?Type=MedicineReturnBalance&BmcSlno=1001&MrcSlno=1"
    echo "Print New: http://127.0.0.1:8080/Pharmacy/PrintPharmacy.aspx?Type=MedicineReturnBalanceNew&BmcSlno=1001&MrcSlno=1"
}

case "${1:-}" in
    start) start ;;
    stop) stop ;;
    test)
        start
        trap stop EXIT
        dotnet test tests --nologo
        ;;
    *) echo "usage: bash run.sh start|test|stop" >&2; exit 2 ;;
esac
