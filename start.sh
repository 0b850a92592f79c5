#!/bin/bash
# Builds ZenleNo and starts it under Mono on the current DISPLAY, against the stand-ins of stubs/:
# the upgrade server on 127.0.0.1:$PORT (it also serves setup.exe in the package) and an installed
# product folder, with settings that point the wizard at them. Each start lays a fresh run/ folder.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
port=${PORT:-18750}
run=$root/run
rm -rf "$run"
mkdir -p "$run/server" "$run/logs"

dotnet build "$root/src/ZenleNo.csproj" -o "$run/app"
mcs -out:"$run/server/setup.exe" "$root/stubs/Setup.cs"
mcs -out:"$run/server/UpgradeServer.exe" -r:System.Web.Extensions -r:System.IO.Compression -r:System.IO.Compression.FileSystem "$root/stubs/UpgradeServer.cs"
mcs -out:"$run/InstalledProduct.exe" "$root/stubs/InstalledProduct.cs"
mono "$run/InstalledProduct.exe" "$run/VALROVIA" 4711

mono "$run/server/UpgradeServer.exe" "$port" "$run/server" &
server=$!
trap 'kill $server' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done

# Settings for this machine, in the config Mono reads; the rest stay as the product ships them.
config=$run/app/ZenleNo.exe.config
set_key() {
  sed -i "/<add key=\"$1\"/d; s|</appSettings>|  <add key=\"$1\" value=\"$2\" />\n  </appSettings>|" "$config"
}
set_key OriginalFolders "$run/VALROVIA"
set_key InstallationFileDownloadLink "http://127.0.0.1:$port/files/Desktop_Setup.zip"
set_key WebsiteUrlForStatusUpdates "http://127.0.0.1:$port/api/msv-updater.php"
set_key HostsConnectivityCheckList 127.0.0.1
set_key PortsConnectivityCheckList "$port"
set_key LogDirectory "$run/logs"

# The first start writes ZenleNo.exe.Config and logging.config and starts the program anew: wait for it to end.
cd "$run/app"
mono ZenleNo.exe
while pgrep -f "$run/app/ZenleNo.exe" > /dev/null; do sleep 1; done
