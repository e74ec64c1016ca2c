#!/usr/bin/env bash
# Station back office: install, database, build, start and test.
#   ./run.sh install   Debian packages a clean machine lacks (mono, fastcgi-mono-server4, nginx, MariaDB, mosquitto)
#   ./run.sh db        start MariaDB, create database "iot" and its user, load IOTData/sql/*.sql (drops what was there)
#   ./run.sh build     dotnet build of the solution
#   ./run.sh start     db + build + the outside-systems stand-in (stubs/OutsideSystems) + MQTT broker (mosquitto, 127.0.0.1:1883) and
#                      station device stand-in (stubs/DispositivoEstacion) + fastcgi-mono-server4 behind nginx on http://127.0.0.1:8080/Default.aspx
#   ./run.sh stop      stop the web server and the stand-ins
#   ./run.sh test      install, start, then dotnet test; prints "N passed, N failed"
set -euo pipefail
cd "$(dirname "$0")"
TOP=$PWD
RUN=${IOT_RUN:-/tmp/iot-run}
export MONO_IOMAP=all

install() {
  local need=()
  command -v mono >/dev/null || need+=(mono-complete)
  command -v fastcgi-mono-server4 >/dev/null || need+=(mono-fastcgi-server4)
  command -v nginx >/dev/null || need+=(nginx-light)
  command -v mariadbd >/dev/null || need+=(mariadb-server)
  command -v mosquitto >/dev/null || need+=(mosquitto)
  if [ ${#need[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
  fi
}

db() {
  service mariadb start >/dev/null 2>&1 || (mysqld_safe >/dev/null 2>&1 &)
  for i in $(seq 1 30); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
  mysql -uroot -e "DROP DATABASE IF EXISTS iot; CREATE DATABASE iot CHARACTER SET utf8mb4;
    CREATE USER IF NOT EXISTS 'iot'@'127.0.0.1' IDENTIFIED BY 'iot'; CREATE USER IF NOT EXISTS 'iot'@'localhost' IDENTIFIED BY 'iot';
    GRANT ALL ON iot.* TO 'iot'@'127.0.0.1'; GRANT ALL ON iot.* TO 'iot'@'localhost';"
  for f in IOTData/sql/*.sql; do mysql -uroot iot < "$f"; done
}

build() {
  dotnet build IOT.slnx -nologo -v q -clp:ErrorsOnly
}

stop() {
  [ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
  pkill -f 'fastcgi-mono-server4.*tcp:127.0.0.1:9000' 2>/dev/null || true
  [ -f "$RUN/outside.pid" ] && kill "$(cat "$RUN/outside.pid")" 2>/dev/null || true
  [ -f "$RUN/dispositivo.pid" ] && kill "$(cat "$RUN/dispositivo.pid")" 2>/dev/null || true
  [ -f "$RUN/mosquitto.pid" ] && kill "$(cat "$RUN/mosquitto.pid")" 2>/dev/null || true
  sleep 1
}

start() {
  db
  build
  stop
  local ROOT=$TOP/IOTWebApp/src
  mkdir -p "$RUN/tmp"
  setsid mono stubs/OutsideSystems/bin/Debug/net48/OutsideSystems.exe stubs/OutsideSystems/datos.json </dev/null >"$RUN/outside.log" 2>&1 & echo $! >"$RUN/outside.pid"
  # MQTT broker of the station (Estacion.MQTTURL tcp://127.0.0.1:1883) and the stand-in dispenser cards / tank gauge.
  printf 'listener 1883 127.0.0.1\nallow_anonymous true\n' >"$RUN/mosquitto.conf"
  setsid mosquitto -c "$RUN/mosquitto.conf" </dev/null >"$RUN/mosquitto.log" 2>&1 & echo $! >"$RUN/mosquitto.pid"
  for i in $(seq 1 20); do (exec 3<>/dev/tcp/127.0.0.1/1883) 2>/dev/null && break; sleep 0.5; done
  setsid mono stubs/DispositivoEstacion/bin/Debug/net48/DispositivoEstacion.exe 127.0.0.1:1883 </dev/null >"$RUN/dispositivo.log" 2>&1 & echo $! >"$RUN/dispositivo.pid"
  cat > "$RUN/nginx.conf" <<NGINX
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN/tmp/body; fastcgi_temp_path $RUN/tmp/fcgi; proxy_temp_path $RUN/tmp/proxy;
  uwsgi_temp_path $RUN/tmp/uwsgi; scgi_temp_path $RUN/tmp/scgi;
  client_max_body_size 20m;
  include /etc/nginx/mime.types;
  server {
    listen 127.0.0.1:8080;
    root $ROOT;
    location / {
      index Default.aspx;
      fastcgi_index Default.aspx;
      fastcgi_pass 127.0.0.1:9000;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
NGINX
  setsid fastcgi-mono-server4 --applications=/:$ROOT --socket=tcp:127.0.0.1:9000 </dev/null >"$RUN/fcgi.log" 2>&1 &
  setsid nginx -c "$RUN/nginx.conf" </dev/null >"$RUN/nginx.out" 2>&1 &
  for i in $(seq 1 90); do
    curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/Default.aspx 2>/dev/null | grep -q 200 && { echo "serving http://127.0.0.1:8080/Default.aspx"; return 0; }
    sleep 1
  done
  echo "web app did not answer; see $RUN/fcgi.log" >&2; return 1
}

test() {
  install
  start
  set +e
  dotnet test tests/IOT.Tests.csproj -nologo 2>&1 | tee "$RUN/test.log"
  local rc=${PIPESTATUS[0]}
  set -e
  awk '/(Passed|Failed)! +- Failed:/ { gsub(",",""); for(i=1;i<=NF;i++){ if($i=="Failed:")f+=$(i+1); if($i=="Passed:")p+=$(i+1); if($i=="Skipped:")s+=$(i+1);} } END { printf "%d passed, %d failed, %d skipped\n", p, f, s }' "$RUN/test.log"
  return $rc
}

"${1:-start}"
