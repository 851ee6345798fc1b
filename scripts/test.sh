#!/usr/bin/env bash
# Builds everything and runs all tests: net10.0 test projects with `dotnet test`, net48 ones under Mono
# with xunit.runner.console (DISPLAY from Xvfb). Starts the local PostgreSQL first.
# Prints one closing line "N passed, N failed"; exits non-zero when the build or any test fails.
set -u
cd "$(dirname "$0")/.."
root=$(pwd)
"$root/scripts/db.sh" || exit 1
export MONO_IOMAP=all
# No sound card here: Mono's sound player (each message box plays a system sound) spins without an
# output device and its threads pile up over a test class; a null ALSA device takes the sound.
export ALSA_CONFIG_PATH=$(mktemp)
printf 'pcm.!default { type null }\nctl.!default { type hw card 0 }\n' > "$ALSA_CONFIG_PATH"
dotnet build Belvivex.sln -c Release -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
passed=0; failed=0; rc=0
log=$(mktemp)
for proj in $(dotnet sln Belvivex.sln list | grep -E '^tests/.*\.csproj$'); do
  name=$(basename "$proj" .csproj)
  tfms=$(grep -oE "<TargetFrameworks?>[^<]*" "$proj" | sed 's/<[^>]*>//')
  if [[ "$tfms" == *net10.0* ]]; then
    dotnet test "$proj" -c Release -f net10.0 --no-build -nologo 2>&1 | tee "$log"
    line=$(grep -E "(Passed|Failed)!" "$log" | tail -1)
    p=$(echo "$line" | grep -oE "Passed: *[0-9]+" | grep -oE "[0-9]+"); f=$(echo "$line" | grep -oE "Failed: *[0-9]+" | grep -oE "[0-9]+")
    [ -z "$line" ] && { f=1; p=0; }
    passed=$((passed + ${p:-0})); failed=$((failed + ${f:-0}))
  fi
  if [[ "$tfms" == *net48* ]]; then
    dll="$(dirname "$proj")/bin/Release/net48/$name.dll"
    runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe 2>/dev/null | head -1)
    # One process per test class: each class gets its own fixture (its own scratch database), as when run alone.
    for class in $(grep -hoE "public (sealed )?class [A-Za-z]+Tests\b" "$(dirname "$proj")"/*.cs | awk '{print $NF}' | sort -u); do
      ns=$(grep -h -m1 -oE "^namespace [A-Za-z.]+" "$(dirname "$proj")"/*.cs | head -1 | cut -d' ' -f2)
      # A runner that died unloading the test domain after Finished: (Mono aborts its threads) runs once more;
      # one still hanging there 60 s after Finished: is killed, and runs once more the same way.
      for try in 1 2; do
        (while sleep 5; do grep -q "Finished:" "$log" && sleep 60 && pkill -KILL -f "^mono .*-class $ns\.$class\$" && break; done) >/dev/null 2>&1 & watch=$!
        (cd "$(dirname "$dll")" && xvfb-run -a -s "-screen 0 1280x1024x24" timeout 1200 mono "$runner" "$(basename "$dll")" -noshadow -parallel none -class "$ns.$class") 2>&1 | tee "$log"
        code=${PIPESTATUS[0]}; kill $watch 2>/dev/null
        line=$(grep -E "Total: *[0-9]+, Errors: *[0-9]+, Failed: *[0-9]+" "$log" | tail -1)
        [ -z "$line" ] && [ "$try" = 1 ] && [ "$code" != 124 ] && grep -q "Finished:" "$log" && ! grep -qF "[FAIL]" "$log" || break
        echo "$class: the runner finished its tests but died before its summary; running $class once more"
      done
      t=$(echo "$line" | grep -oE "Total: *[0-9]+" | grep -oE "[0-9]+"); e=$(echo "$line" | grep -oE "Errors: *[0-9]+" | grep -oE "[0-9]+")
      f=$(echo "$line" | grep -oE "Failed: *[0-9]+" | grep -oE "[0-9]+"); s=$(echo "$line" | grep -oE "Skipped: *[0-9]+" | grep -oE "[0-9]+")
      [ -z "$line" ] && { t=0; e=1; f=0; s=0; }
      passed=$((passed + t - f - s)); failed=$((failed + f + e))
    done
  fi
done
rm -f "$log"
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ] || exit 1
