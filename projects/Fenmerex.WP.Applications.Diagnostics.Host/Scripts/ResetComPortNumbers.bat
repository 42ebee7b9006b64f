@echo off
rem Releases the COM port numbers Windows holds reserved: clears the COM Name Arbiter's ComDB
rem (one bit per COM number taken), so that ports installed again are numbered from COM1.
reg add "HKLM\SYSTEM\CurrentControlSet\Control\COM Name Arbiter" /v ComDB /t REG_BINARY /d 0000000000000000000000000000000000000000000000000000000000000000 /f
