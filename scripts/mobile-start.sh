#!/usr/bin/env bash
# Starts the mobile API (Belvivex.MobileService) on this machine, in the foreground:
#  1. PostgreSQL, which stands for SQL Server (scripts/db.sh: 127.0.0.1:5432, login belvivex/belvivex);
#  2. the database schema when the database has none yet: the API never creates it itself (the desktop
#     app does, at its first login), so the small step scripts/mobile-schema builds the tables of the
#     EF Core model (DBContext.Database.EnsureCreated) through UseSqlServer, as the API connects;
#  3. mobileConfig.json where Program.cs reads it:
#     Environment.SpecialFolder.CommonApplicationData + /Belvivex24/mobileConfig.json, and on Linux
#     CommonApplicationData is /usr/share, so: /usr/share/Belvivex24/mobileConfig.json
#     (the API's log is /usr/share/Belvivex24/Logs/MobileService_Startup.log, its data-protection
#     keys /usr/share/Belvivex24/Keys);
#  4. builds and runs the API, listening on MOBILE_HOST:MOBILE_PORT.
# Settings (environment), with their defaults:
#   MOBILE_DB=belvivex          database name
#   MOBILE_HOST=127.0.0.1       address the API listens on
#   MOBILE_PORT=                port; empty: the 'Port' row of mob.MobileSettings, as the desktop app
#                               writes it into the config file, else the desktop app's default 7010
#   MOBILE_MAX_USERS=2          allowed number of mobile users (the licence's default)
set -e
cd "$(dirname "$0")/.."
export BUILD_SLOT=${BUILD_SLOT:-mobile-start}
DB=${MOBILE_DB:-belvivex}
HOST=${MOBILE_HOST:-127.0.0.1}
MAX_USERS=${MOBILE_MAX_USERS:-2}
CS="Server=127.0.0.1,5432;Database=$DB;User Id=belvivex;Password=belvivex;TrustServerCertificate=True"

bash scripts/db.sh

dotnet build scripts/mobile-schema/MobileSchema.csproj -v q -nologo -clp:ErrorsOnly
dotnet build Belvivex.MobileService/Belvivex.MobileService.csproj -v q -nologo -clp:ErrorsOnly
dotnet "/tmp/slot-$BUILD_SLOT/bin/MobileSchema/Debug/net10.0/MobileSchema.dll" "$CS"

PORT=${MOBILE_PORT:-$(PGPASSWORD=belvivex psql -h 127.0.0.1 -U belvivex -d "$DB" -tAc \
  "SELECT \"SettingValue\" FROM mob.\"MobileSettings\" WHERE \"SettingKey\" = 'Port'" 2>/dev/null || true)}
PORT=${PORT:-7010}

CONFIG_DIR=/usr/share/Belvivex24
mkdir -p "$CONFIG_DIR"
cat > "$CONFIG_DIR/mobileConfig.json" <<JSON
{
  "ConnectionString": "$CS",
  "Host": "$HOST",
  "Port": "$PORT",
  "MaxMobileUsers": $MAX_USERS
}
JSON
echo "Wrote $CONFIG_DIR/mobileConfig.json; the API listens on http://$HOST:$PORT"

cd Belvivex.MobileService
exec dotnet "/tmp/slot-$BUILD_SLOT/bin/Belvivex.MobileService/Debug/net10.0/Belvivex.MobileService.dll"
