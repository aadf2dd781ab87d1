#!/usr/bin/env bash
# bash run.sh test  : builds everything and runs the tests (xunit under Mono, windows under Xvfb).
# bash run.sh start : builds, starts the API stand-in on 127.0.0.1:5080 and opens the Excel host
#                     window with the add-in loaded; closing the window stops the server.
set -euo pipefail
cd "$(dirname "$0")"
need=()
command -v mono >/dev/null || need+=(mono-devel)
command -v xvfb-run >/dev/null || need+=(xvfb xauth)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}"
fi
export MONO_IOMAP=all
dotnet build WelraLix.sln -nologo -v q -clp:ErrorsOnly
display=(); [ -n "${DISPLAY:-}" ] || display=(xvfb-run -a -s "-screen 0 1280x1024x24")
case "${1:-test}" in
  test)
    runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
    out=$(mktemp)
    set +e
    "${display[@]}" mono "$runner" tests/WelraLix.ExcelAddIn.Tests/bin/Debug/net48/WelraLix.ExcelAddIn.Tests.dll -noshadow -parallel none 2>&1 | tee "$out"
    rc=${PIPESTATUS[0]}
    set -e
    total=$(grep -oP 'Total: \K\d+' "$out" | tail -1); failed=$(grep -oP 'Failed: \K\d+' "$out" | tail -1)
    errors=$(grep -oP 'Errors: \K\d+' "$out" | tail -1)
    echo "tests: $(( ${total:-0} - ${failed:-0} )) passed, $(( ${failed:-0} + ${errors:-0} )) failed"
    exit $rc ;;
  start)
    mono stubs/Api/bin/Debug/net48/WelraLix.Api.StandIn.exe 5080 & api=$!
    trap 'kill $api 2>/dev/null' EXIT
    for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null && break; sleep 0.2; done
    "${display[@]}" mono stubs/ExcelHost/bin/Debug/net48/ExcelHost.exe ;;
esac
