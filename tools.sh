#!/bin/sh
# Prepares tools/ so that the Windows-style tool paths the program builds (bin\ghdl.exe beside
# lib, gtkwave.exe) reach Debian's ghdl and gtkwave, and prints the two paths to enter in
# Options > Set Tools Path.
set -e
cd "$(dirname "$0")"
# The backend folder holding vhdl/ (mcode on x86, llvm or gcc elsewhere) is the library prefix.
for backend in mcode llvm gcc; do
    [ -d /usr/lib/ghdl/$backend/vhdl ] && break
done
mkdir -p tools/bin
ln -sfn /usr/lib/ghdl/$backend tools/lib
# The program runs ghdl in the folder "bin\" (its path up to ghdl.exe); Mono maps the backslash
# for files but not for a working folder, so that name is a link to bin. Mono's argument
# splitting drops an unquoted backslash, so the generated testbench bin\tmp.vhd reaches ghdl as
# bintmp.vhd: another link.
ln -sfn bin 'tools/bin\'
ln -sfn bin/tmp.vhd tools/bintmp.vhd
cat > tools/bin/ghdl.exe <<EOT
#!/bin/sh
# Runs Debian's ghdl, then drops from tmp.vcd the scope that wraps the top entity's signals: the
# program reads them at top level.
GHDL_BACKEND=$backend ghdl "\$@" || exit \$?
[ ! -f tmp.vcd ] || awk '/^\\\$scope/ && depth++ == 0 && !done && \$3 != "standard" { done = wrap = 1; next }
    /^\\\$upscope/ && --depth == 0 && wrap { wrap = 0; next } { print }' tmp.vcd > tmp.vcd.new && mv tmp.vcd.new tmp.vcd
EOT
cat > tools/gtkwave.exe <<'EOT'
#!/bin/sh
# Runs Debian's gtkwave with the program's backslashes made slashes.
for arg do shift; set -- "$@" "$(printf '%s' "$arg" | tr '\\' /)"; done
exec gtkwave "$@"
EOT
chmod +x tools/bin/ghdl.exe tools/gtkwave.exe
echo "Options > Set Tools Path:"
echo "  GHDL:    $PWD/tools/bin\\ghdl.exe"
echo "  GTKWave: $PWD/tools/gtkwave.exe"
