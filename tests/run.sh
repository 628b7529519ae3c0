#!/usr/bin/env bash
# Installs what is missing (mono, Xvfb), builds EldaVia and its tests, and runs the tests under Xvfb.
set -eu
cd "$(dirname "$0")/.."
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v xvfb-run >/dev/null || need="$need xvfb"
command -v xauth >/dev/null || need="$need xauth"
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
dotnet build tests/EldaVia.Tests.csproj -c Release -v q -nologo
export MONO_IOMAP=all
export ALSA_CONFIG_PATH="/usr/share/alsa/alsa.conf:$PWD/stubs/asoundrc"
export LOCALAPPDATA="${LOCALAPPDATA:-$(mktemp -d)}"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
cd tests/bin/Release/net48
xvfb-run -a mono "$runner" EldaVia.Tests.dll -noshadow -parallel none "$@"
