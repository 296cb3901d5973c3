#!/bin/bash
# Tests every job over HTTP: starts the service through start.sh with tests/data.sql, checks each
# handler's answer with curl, then stops start.sh (which stops what it started).
cd "$(dirname "$0")/.."
mkdir -p run
./start.sh tests/data.sql > run/start.log 2>&1 &
pid=$!
D=src/Roaming/Update_App/App_Data
trap 'kill $pid; rm -f "$D/update.bin"' EXIT
U=http://127.0.0.1:8080/Update_App
R=http://127.0.0.1:8080/Roaming/Update_App
for i in $(seq 300); do
    curl -sf -o /dev/null "$R/GetUpdate.ashx" && break
    kill -0 $pid 2> /dev/null || break
    sleep 1
done
passed=0 failed=0
check() {
    if [ "$2" == "$3" ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1: expected '$2', got '$3'"; fi
}
field() {
    curl -sS "$U/$1" | gunzip | sed -n "s/.*<$2>\(.*\)<\/$2>/\1/p" | paste -sd,
}

mkdir -p "$D"
head -c 5000 /dev/urandom > "$D/update.bin"
curl -sSG "$R/GetUpdate.ashx" --data-urlencode "Uri=update.bin" -o run/got.bin
check "GetUpdate returns the file" same "$(cmp -s "$D/update.bin" run/got.bin && echo same)"
check "GetUpdate of a missing path" "" "$(curl -sSG "$R/GetUpdate.ashx" --data-urlencode "Uri=missing")"
check "GetUpdate of a file outside App_Data" "" "$(curl -sSG "$R/GetUpdate.ashx" --data-urlencode "Uri=$PWD/README.md")"

check "GetVersion newest with a package" pkg/1-3.zip "$(curl -sS "$U/GetVersion.ashx?Version=1.0&Product=NoteFirst")"
check "GetVersion for a sysVersion" $'pkg/1-2.zip\xee\x99\xa6\xee\x99\xa6f2' "$(curl -sS "$U/GetVersion.ashx?Version=1.0&Product=NoteFirst&sysVersion=Win7")"
check "GetVersion on the newest" "" "$(curl -sS "$U/GetVersion.ashx?Version=4.0&Product=NoteFirst")"
check "GetVersion without Product" "" "$(curl -sS "$U/GetVersion.ashx?Version=1.0")"

check "GetUpdateSetup" setup-b "$(curl -sS "$U/GetUpdateSetup.ashx?MD5=md5a&SHA1=sha1b")"
check "GetUpdateSetup without SHA1" "" "$(curl -sS "$U/GetUpdateSetup.ashx?MD5=md5a")"

check "GetJournalNameAbbreviations" "New Journal" "$(field 'GetJournalNameAbbreviations.ashx?Version=2024-01-01' JournalName)"
check "GetJournalNameAbbreviations of no date" "" "$(curl -sS "$U/GetJournalNameAbbreviations.ashx?Version=new")"
check "GetNoteTemplates" 5qih5p2/ "$(field 'GetNoteTemplates.ashx?Timestamp=2024-01-01' NContent)"
check "GetNoteTemplates with nothing newer" "" "$(curl -sS "$U/GetNoteTemplates.ashx?Timestamp=2025-01-01")"
check "GetOnlineDatabase" Y29udGVudA== "$(field 'GetOnlineDatabase.ashx?Version=2024-01-01' Content)"

check "RssInfoHandle" 'Nature'\''s feed~http://feed~info~intro$' "$(curl -sS "$U/RssInfoHandle.ashx?rssName=Nature")"
check "RssInfoHandle with a quote" 'Nature'\''s feed~http://feed~info~intro$' "$(curl -sS "$U/RssInfoHandle.ashx?rssName=e's")"
check "RssInfoHandle without a match" "" "$(curl -sS "$U/RssInfoHandle.ashx?rssName=none")"

[ $failed == 0 ] || cat run/start.log
echo "$passed passed, $failed failed"
[ $failed == 0 ]
