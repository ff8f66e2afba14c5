#!/usr/bin/env bash
# Stand-in for a Torleren HMI/SCADA installation: copies bin/, with the protocol error table
# proterr.dbf, into /opt/torleren/ and records that folder as InstallDir under a version key in
# Mono's registry, where ParseClass.ReadErrorInfo looks for it.
set -e
mkdir -p /opt/torleren
cp -r "$(dirname "$0")/bin" /opt/torleren/
csharp -e 'var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Torleren\Torleren HMI/SCADA\9.0"); k.SetValue("InstallDir", "/opt/torleren/"); k.Close();'
