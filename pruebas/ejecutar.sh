#!/bin/sh
# Pruebas de GARNOZO.exe (compilarlo antes con dotnet build): una por cada tarea del lanzador.
raiz=$(cd "$(dirname "$0")/.." && pwd)
tmp=$(mktemp -d)
export XDG_DATA_HOME="$tmp/datos"
copia="$XDG_DATA_HOME/GARNOZO/app"
bien=0; mal=0
resultado() { if [ "$2" = 0 ]; then bien=$((bien + 1)); echo "ok: $1"; else mal=$((mal + 1)); echo "FALLO: $1"; fi; }
lanzar() { salida=$(cd "$raiz/stubs" && mono "$1"); codigo=$?; echo "$salida"; }
mkdir "$tmp/instalado" "$tmp/solo"
cp -r "$raiz/app" "$tmp/instalado/"
cp "$raiz/bin/Debug/net48/GARNOZO.exe" "$tmp/instalado/"
cp "$raiz/bin/Debug/net48/GARNOZO.exe" "$tmp/solo/"

lanzar "$tmp/instalado/GARNOZO.exe"
echo "$salida" | grep -qF -- "-STA -WindowStyle Hidden -File $tmp/instalado/app/Principal.ps1 (carpeta: $tmp/instalado/app)" && [ $codigo = 0 ]
resultado "arranca desde la carpeta instalada" $?

lanzar "$tmp/solo/GARNOZO.exe"
diff -r "$raiz/app" "$copia" && echo "$salida" | grep -qF -- "-File $copia/Principal.ps1 (carpeta: $copia)" && [ $codigo = 0 ]
resultado "escribe la copia incrustada y arranca desde ella" $?

echo "# cambiado" >> "$copia/Principal.ps1"
lanzar "$tmp/solo/GARNOZO.exe"
grep -q cambiado "$copia/Principal.ps1" && echo '{ "Version": "0.9.0" }' > "$copia/config.json" && lanzar "$tmp/solo/GARNOZO.exe" && diff -r "$raiz/app" "$copia"
resultado "conserva la copia de igual version y renueva la antigua" $?

(cd "$tmp/solo" && xvfb-run -a sh -c 'timeout 60 mono GARNOZO.exe & timeout 30 xdotool search --sync --onlyvisible --name GARNOZO windowfocus --sync key Return && wait $!')
[ $? = 1 ]
resultado "muestra el error y sale con 1 sin PowerShell" $?

rm -rf "$tmp"
echo "$bien passed, $mal failed"
[ $mal = 0 ]
