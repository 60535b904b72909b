# Stand-in for the Windows service registry, shared by the sc.exe and net stand-ins (sourced, not run).
# Each service is one file named after it in settings/services/ under the current directory (the
# program's working folder, which ServiceHelper already requires), holding "state=" and "binPath="
# lines. The service program itself is not run.
# Exit codes are those of the Windows programs, but Linux passes a process only the low 8 bits
# of its exit code: a failure code such as 1060 reaches the caller as 36, and the two answers that
# ServiceHelper reads as success (1056, 1073) exit 0 (see sc.exe).
SERVICES_DIR="settings/services"
mkdir -p "$SERVICES_DIR"
service_file="$SERVICES_DIR/$2"

service_state() {
	[ -f "$service_file" ] && sed -n 's/^state=//p' "$service_file"
}

set_state() {
	sed -i "s/^state=.*/state=$1/" "$service_file"
}
