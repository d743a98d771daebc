#!/usr/bin/env bash
# Serves the example on http://127.0.0.1:8090/ : fastcgi-mono-server4 on 127.0.0.1:9001 behind nginx,
# with the built Briderix.dll (run `dotnet build Solution.sln` first). `start.sh stop` stops both.
set -u
here=$(cd "$(dirname "$0")" && pwd)
run=/tmp/briderix-example
if [ "${1:-}" = stop ]; then
  [ -f $run/nginx.pid ] && kill "$(cat $run/nginx.pid)"
  [ -f $run/fastcgi.pid ] && kill "$(cat $run/fastcgi.pid)" && rm -f $run/fastcgi.pid
  exit 0
fi
mkdir -p $run "$here/bin"
cp "$here/../bin/Debug/net48/Briderix.dll" "$here/bin/" || exit 1
cat > $run/nginx.conf <<CONF
daemon on;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
  access_log off;
  client_max_body_size 100m;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  proxy_temp_path $run/proxy;
  scgi_temp_path $run/scgi;
  uwsgi_temp_path $run/uwsgi;
  server {
    listen 127.0.0.1:8090;
    root $here;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:9001;
    }
  }
}
CONF
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$here" /socket=tcp:127.0.0.1:9001 > $run/fastcgi.log 2>&1 &
echo $! > $run/fastcgi.pid
nginx -c $run/nginx.conf -p $run || exit 1
for i in $(seq 1 60); do
  [ "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:8090/pwiframe.html?uploadid=x")" = 200 ] && exit 0
  sleep 1
done
echo "the example did not answer on 127.0.0.1:8090"; exit 1
