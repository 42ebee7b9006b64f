@echo off
rem Started by WorkshopSettingsTrayApp when WorkshopSettings is not running (no part holds this script): starts
rem the WorkshopSettings host that lies beside it, from its own folder.
cd /d "%~dp0"
start "" "Fenmerex.WP.Applications.WorkshopSettings.Host.exe"
