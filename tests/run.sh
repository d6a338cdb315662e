#!/usr/bin/env bash
# Builds src, starts the stand-in LED controller from stubs/ and checks the bytes that each command sends to it.
set -u
cd "$(dirname "$0")/.."
build=$(dotnet build src -nologo -v q) || { echo "$build"; exit 1; }
app=$PWD/src/bin/Debug/net10.0/ConsoleApp1
tmp=$(mktemp -d)
mkdir "$tmp/data"
export XDG_DATA_HOME=$tmp/data
dir="$tmp/data\\TEMP\\"   # the program's LocalApplicationData + @"\TEMP" + @"\name"
printf %s "$tmp/ttyLED" > "${dir}PortConfig.txt"
printf 'P1P1#' > "${dir}PrinterEffect.txt"
printf 'R1R1#' > "${dir}RingEffect.txt"
stubs/led-device "$tmp/ttyLED" >> "$tmp/out" & device=$!
for _ in $(seq 50); do [ -e "$tmp/ttyLED" ] && break; sleep 0.1; done
passed=0 failed=0

# check WANTED-BYTES EXIT(0 or !0) ARGUMENTS...: runs the program once and compares what arrived.
check() {
  local want=$1 exit=$2; shift 2
  : > "$tmp/out"
  printf %s "$want" > "$tmp/want"
  local rc=0; ("$app" "$@"; exit $?) 2>/dev/null || rc='!0'   # a subshell, so that an abort is not reported
  if [ -n "$want" ]; then
    for _ in $(seq 20); do cmp -s "$tmp/want" "$tmp/out" && break; sleep 0.1; done
  else
    sleep 0.5
  fi
  if cmp -s "$tmp/want" "$tmp/out" && [ "$rc" = "$exit" ]; then
    passed=$((passed + 1))
  else
    failed=$((failed + 1)); echo "FAIL: [$*] sent '$(cat "$tmp/out")', exit $rc; wanted '$want', exit $exit"
  fi
}

custom=0123456789ABCDEF0123456789abcdef
check 'O#' 0
check 'O#' 0 O
check 'O#' 0 session_end
check 'O#' 0 countdown 100
check "$custom" 0 "$custom"
check 'P1P1#' 0 P
printf 'P2#' > "${dir}PrinterEffect.txt"
check 'P2#' 0 sharing_screen
check 'R1R1#' 0 R
check 'R1R1#' 0 countdown_start 5
check '' 0 countdown 99
check '' 0 blink
rm "${dir}RingEffect.txt"
check '' 0 R
printf '%s\n' "$tmp/ttyLED" > "${dir}PortConfig.txt"   # saved with a trailing newline, as most editors do
check 'O#' 0 O
rm "${dir}PortConfig.txt"
check '' '!0' O

kill $device
rm -rf "$tmp"
echo "$passed passed, $failed failed"
[ $failed = 0 ]
