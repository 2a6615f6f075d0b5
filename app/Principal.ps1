# Script de inicio de GARNOZO: abre la ventana principal.
Add-Type -AssemblyName System.Windows.Forms
$formulario = New-Object System.Windows.Forms.Form
$formulario.Text = "GARNOZO"
[System.Windows.Forms.Application]::Run($formulario)
