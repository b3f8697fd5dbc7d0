#!/bin/sh
# Starts the example site (stubs/Site) with the plug-in: builds the plug-in and the web server,
# lays the built assemblies and the plug-in's App_Plugins files into the site, and serves it on
# http://127.0.0.1:<port>/ under Mono. Port: first argument, else MEMBEREXPORT_PORT, else 8080.
set -e
cd "$(dirname "$0")"
PORT="${1:-${MEMBEREXPORT_PORT:-8080}}"
SITE=stubs/Site

dotnet build MemberExport.csproj
dotnet build stubs/WebServer/WebServer.csproj

mkdir -p "$SITE/bin" "$SITE/App_Data" "$SITE/App_Plugins"
cp bin/Debug/net48/*.dll bin/Debug/net48/*.pdb "$SITE/bin/"
cp stubs/WebServer/bin/Debug/net48/WebServer.exe "$SITE/bin/"
cp -R App_Plugins/. "$SITE/App_Plugins/"

export MEMBEREXPORT_PORT="$PORT"
exec mono --debug stubs/WebServer/bin/Debug/net48/WebServer.exe "$PORT" "$SITE"
