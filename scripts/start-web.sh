#!/usr/bin/env bash
# Starts the web program and what it needs, all on 127.0.0.1: the database (scripts/db-start.sh:
# PostgreSQL with the schema and the SQL Server stand-in), fastcgi-mono-server4 serving the site
# root 002_LordeRia/src/LordeRia on port 9000, nginx on port 8080 in front of it and an SMTP sink on
# port 2525 (mail the site sends is printed here, and added to $MAILLOG, /tmp/lorderia-mail.log,
# where the tests read it). Prints the address to open; Ctrl-C stops all.
set -u
cd "$(dirname "$0")/.."
bash scripts/install.sh || exit 1
for p in 002_LordeRia/LordeRia.csproj stubs/SqlServer/SqlServer.csproj; do
  dotnet build $p -nologo -v q >/dev/null || { echo "build failed"; exit 1; }
done
site="$PWD/002_LordeRia/src/LordeRia"
run=$(mktemp -d /tmp/lorderia-web.XXXXXX)
mkdir -p "$site/App_Data"  # the files' folder, web.config's FilesFolder
pids=""
stop() {
  trap - INT TERM EXIT
  for p in $pids; do kill "$p" 2>/dev/null; done
  wait 2>/dev/null
  bash scripts/db-stop.sh
  rm -rf "$run"
  exit 0
}
trap stop INT TERM EXIT
bash scripts/db-start.sh || exit 1
python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 2>/dev/null > >(tee -a "${MAILLOG:-/tmp/lorderia-mail.log}") & pids="$pids $!"
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 \
  /logfile="$run/fastcgi.log" /loglevels=Error >/dev/null & pids="$pids $!"
for i in $(seq 100); do (echo >/dev/tcp/127.0.0.1/9000) 2>/dev/null && break; sleep 0.2; done
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
  access_log off;
  client_body_temp_path $run/body;
  client_body_buffer_size 1m;  # post-backs stay in memory: the workers may not write into $run
  fastcgi_temp_path $run/fastcgi;
  proxy_temp_path $run/proxy;
  uwsgi_temp_path $run/uwsgi;
  scgi_temp_path $run/scgi;
  server {
    listen 127.0.0.1:8080;
    root $site;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_index login.aspx;
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
CONF
nginx -p "$run" -e "$run/nginx-error.log" -c "$run/nginx.conf" & pids="$pids $!"
for i in $(seq 100); do (echo >/dev/tcp/127.0.0.1/8080) 2>/dev/null && break; sleep 0.2; done
echo "Open http://127.0.0.1:8080/login.aspx (Ctrl-C stops)"
wait
