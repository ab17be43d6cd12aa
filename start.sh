#!/bin/sh
# Starts VVS Visualizer under Mono: installs what is missing, builds the program and prepares
# tools/ (tools.sh) for GHDL and GTKWave.
set -e
cd "$(dirname "$0")"
command -v mono >/dev/null && command -v ghdl >/dev/null && command -v gtkwave >/dev/null ||
    { apt-get update && apt-get install -y mono-complete ghdl gtkwave; }
dotnet build src -v q -nologo
sh tools.sh
MONO_IOMAP=all exec mono src/bin/Debug/net48/VHDLVisualizerClient.exe
