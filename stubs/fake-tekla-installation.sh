#!/bin/bash
# Stand-in for an installation of the CAD host (its 2020 version), for tries and tests of the
# installer ZendaTix: the host itself is not rebuilt. It lays out, under the folder DIR given:
#   DIR/registry     a Mono registry store (use it as MONO_REGISTRY_PATH) holding the Uninstall key
#                    that Windows always has, with the host's entry;
#   DIR/TS/2020/nt/bin/TeklaStructures.exe (empty) and TeklaStructures.ini naming the data folder;
#   DIR/TS/data/Environments/default/options.ini, the one file of the default environment.
# Usage: fake-tekla-installation.sh DIR
set -e
dir=$(realpath -m "${1:?usage: $0 DIR}")
key="$dir/registry/LocalMachine/software/microsoft/windows/currentversion/uninstall"
mkdir -p "$key/{ts2020sr3}" "$dir/TS/2020/nt/bin" "$dir/TS/data/Environments/default"
cat > "$key/{ts2020sr3}/values.xml" <<XML
<values>
<value name="DisplayName" type="string">Tekla Structures 2020 SR3</value>
<value name="InstallLocation" type="string">$dir/TS</value>
<value name="InstallDate" type="string">20200601</value>
</values>
XML
: > "$dir/TS/2020/nt/bin/TeklaStructures.exe"
printf 'set XSDATADIR=%s;\r\n' "$dir/TS/data" > "$dir/TS/2020/nt/bin/TeklaStructures.ini"
printf 'set XS_ORIGINAL=TRUE\n' > "$dir/TS/data/Environments/default/options.ini"
