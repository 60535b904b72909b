#!/usr/bin/env bash
# Shared steps of the build-and-test and start commands.
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
STATE="$ROOT/.state"
OUT="$ROOT/003_RemoteSupport/bin/Debug/net48"
SERVER_DLL="$ROOT/stubs/server/bin/Release/net10.0/StandInServer.dll"
API_PORT=5443
export MONO_IOMAP=all

install_packages() {
	local missing=()
	for pkg in mono-devel libgdiplus xvfb xauth openssl ca-certificates gcc; do
		dpkg -s "$pkg" >/dev/null 2>&1 || missing+=("$pkg")
	done
	if [ ${#missing[@]} -gt 0 ]; then
		apt-get update -qq
		DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}"
	fi
}

# A local test CA and a certificate for localhost signed by it; the CA is trusted system-wide
# (Debian's mono package syncs its own store from the system one). No key is ever committed.
prepare_certificates() {
	local dir="$STATE/certs"
	mkdir -p "$dir"
	if [ ! -f "$dir/localhost.pfx" ]; then
		openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Remote Support Test CA $(date +%s%N)" \
			-keyout "$dir/ca.key" -out "$dir/ca.crt" 2>/dev/null
		openssl req -newkey rsa:2048 -nodes -subj "/CN=localhost" \
			-keyout "$dir/localhost.key" -out "$dir/localhost.csr" 2>/dev/null
		printf 'subjectAltName=DNS:localhost,IP:127.0.0.1\nextendedKeyUsage=serverAuth\nbasicConstraints=CA:FALSE\n' > "$dir/ext.cnf"
		openssl x509 -req -in "$dir/localhost.csr" -CA "$dir/ca.crt" -CAkey "$dir/ca.key" -CAcreateserial \
			-days 3650 -extfile "$dir/ext.cnf" -out "$dir/localhost.crt" 2>/dev/null
		openssl pkcs12 -export -passout pass: -inkey "$dir/localhost.key" -in "$dir/localhost.crt" -out "$dir/localhost.pfx"
	fi
	if ! cmp -s "$dir/ca.crt" /usr/local/share/ca-certificates/remote-support-test-ca.crt; then
		cp "$dir/ca.crt" /usr/local/share/ca-certificates/remote-support-test-ca.crt
		update-ca-certificates >/dev/null 2>&1
	fi
}

# Mono's registry (/etc/mono/registry) names the browser stand-in as the default http open command,
# which NativeWrapper.TryRetrieveDefaultHttpBrowserCommand reads.
register_browser_stand_in() {
	local dir=/etc/mono/registry/ClassesRoot/http/shell/open/command
	mkdir -p "$dir"
	printf '<values>\n<value name=""\ntype="string">&quot;%s&quot; &quot;%%1&quot;</value>\n</values>\n' \
		"$ROOT/stubs/bin/browser" > "$dir/values.xml"
}

# The Windows environment that the computer information template reads (COMPUTERNAME, USERNAME and
# the registry's system name), given from this machine unless it is set already.
provide_windows_environment() {
	export COMPUTERNAME="${COMPUTERNAME:-$(hostname)}"
	export USERNAME="${USERNAME:-$(id -un)}"
	local dir="/etc/mono/registry/LocalMachine/software/microsoft/windows nt/currentversion"
	if ! grep -qs 'name="ProductName"' "$dir/values.xml"; then
		mkdir -p "$dir"
		printf '<values>\n<value name="ProductName"\ntype="string">%s</value>\n</values>\n' \
			"$(. /etc/os-release && echo "$PRETTY_NAME" | sed 's/&/\&amp;/g; s/</\&lt;/g; s/>/\&gt;/g')" > "$dir/values.xml"
	fi
}

build_all() {
	dotnet build "$ROOT/RemoteSupport.sln" -nologo -v q
	dotnet build "$ROOT/stubs/server/StandInServer.csproj" -c Release -nologo -v q
	if [ -f "$ROOT/stubs/win32/build.sh" ]; then bash "$ROOT/stubs/win32/build.sh"; fi
}

server_running() {
	(exec 3<>/dev/tcp/127.0.0.1/$API_PORT) 2>/dev/null
}

# Arguments go to the server (build-and-test passes --test-routes).
start_server() {
	if server_running; then return 0; fi
	mkdir -p "$STATE"
	nohup dotnet "$SERVER_DLL" --certificate "$STATE/certs/localhost.pfx" "$@" > "$STATE/server.log" 2>&1 &
	echo $! > "$STATE/server.pid"
	for _ in $(seq 1 100); do
		if server_running; then return 0; fi
		sleep 0.2
	done
	echo "the stand-in server did not start; see $STATE/server.log" >&2
	return 1
}

stop_server() {
	if [ -f "$STATE/server.pid" ]; then
		kill "$(cat "$STATE/server.pid")" 2>/dev/null || true
		rm -f "$STATE/server.pid"
		for _ in $(seq 1 50); do
			server_running || break
			sleep 0.2
		done
	fi
}
