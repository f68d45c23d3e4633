#!/bin/bash
# Regenerates stubs/CAMHost/*.Generated.cs from the InterOpLibs declarations (usage: bash stubs/CAMHost/Generate/generate.sh).
set -e
cd "$(dirname "$0")/../../.."
dotnet build 005_GALDEVIO/InterOpLibs.csproj -p:ZBUILD_TAG=gen_ -v q -nologo
dotnet build stubs/CAMHost/Generate/Generate.csproj -v q -nologo
DLL=$PWD/005_GALDEVIO/bin/gen_InterOpLibs/Debug/net10.0-windows/InterOpLibs.dll
G="dotnet $PWD/stubs/CAMHost/Generate/bin/Generate/Debug/net10.0/Generate.dll $DLL"
cd stubs/CAMHost
$G HostOutputModule.Generated.cs HostOutputModule CAMHost "StartJob,PauseJob,CancelJob,IsDataPrepareActive,SetModalStateOfMainFrame,StartSensorTest,StopSensorTest,EnablePendingListUpdates,UpdateCurrentJobProgress" CAMInterOpLib.ICAMOutputModule CAMInterOpLib.IJobSpooler CAMInterOpLib.IArrangerInfoCB
$G HostArranger.Generated.cs HostArranger CAMHost "" CAMInterOpLib.IArranger
$G HostCAMDevice.Generated.cs HostCAMDevice CAMHost "" CAMDeviceLib.ICAMDevice CAMDeviceLib.IhybridBase CAMDeviceLib.IModulatedLaser
