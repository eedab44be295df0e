#!/bin/sh
# Stands in for the programs the app-launch service (SERVICE_APP_CTRL) starts: browser, help viewer,
# maintenance tool, supplies ordering, network options, wireless setup and fax tools. None of
# them can be had here, so it appends the command line it was given (the target first) to
# launches.log beside the program.
echo "$(date '+%Y-%m-%d %H:%M:%S') $*" >> "$(dirname "$0")/../launches.log"
