#!/bin/bash
# Starts PageOne here: builds what is missing, starts the content server replacement on
# 127.0.0.1:8780 (bin/properties.dat points the client at it with serverhost=http://127.0.0.1:8780),
# then runs PageOne under Mono. The server stops when PageOne exits.
set -e
cd "$(dirname "$0")/.."

if [ ! -f bin/PageOne.exe ] || [ ! -f bin/ContentServer.exe ]; then
    dotnet build 001_PageOne/PageOne.csproj
    dotnet build stubs/ContentServer/ContentServer.csproj
fi

# The device install creates the program's registry key; PageOne only opens it.
csharp -e 'Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\Dranerel\\Express").Close();'

mono bin/ContentServer.exe 8780 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1

MONO_IOMAP=all mono bin/PageOne.exe
