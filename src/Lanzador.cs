using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

internal static class Lanzador
{
    [STAThread]
    static int Main()
    {
        try
        {
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app", "Principal.ps1");
            if (!File.Exists(script)) script = ExtraerCopiaIncrustada();
            string powershell = Path.Combine(Environment.SystemDirectory, @"WindowsPowerShell\v1.0\powershell.exe");
            ProcessStartInfo psi = new ProcessStartInfo(powershell, "-NoProfile -ExecutionPolicy Bypass -STA -WindowStyle Hidden -File \"" + script + "\"");
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.WorkingDirectory = Path.GetDirectoryName(script);
            Process.Start(psi);
            return 0;
        }
        catch (Exception ex)
        {
            MessageBox.Show("No se pudo abrir GARNOZO:\n\n" + ex.Message, "GARNOZO", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 1;
        }
    }

    private static string ExtraerCopiaIncrustada()
    {
        Assembly ensamblado = Assembly.GetExecutingAssembly();
        string raiz = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GARNOZO", "app");
        string script = Path.Combine(raiz, "Principal.ps1");
        string config = Path.Combine(raiz, "config.json");
        Version versionEmbebida = LeerVersion(LeerRecurso(ensamblado, "app/config.json"));
        Version versionActual = File.Exists(config) ? LeerVersion(File.ReadAllText(config)) : null;
        if (versionActual != null && File.Exists(script) && versionEmbebida <= versionActual) return script;
        foreach (string nombre in ensamblado.GetManifestResourceNames())
        {
            if (!nombre.StartsWith("app/")) continue;
            string destino = Path.Combine(raiz, nombre.Substring(4).Replace('/', '\\'));
            Directory.CreateDirectory(Path.GetDirectoryName(destino));
            using (Stream origen = ensamblado.GetManifestResourceStream(nombre))
            using (FileStream archivo = File.Create(destino)) { origen.CopyTo(archivo); }
        }
        return script;
    }

    private static string LeerRecurso(Assembly ensamblado, string nombre)
    {
        using (Stream origen = ensamblado.GetManifestResourceStream(nombre))
        {
            if (origen == null) return "";
            using (StreamReader lector = new StreamReader(origen)) return lector.ReadToEnd();
        }
    }

    private static Version LeerVersion(string json)
    {
        Match m = Regex.Match(json ?? "", "\"Version\"\\s*:\\s*\"([0-9.]+)\"");
        Version valor;
        return m.Success && Version.TryParse(m.Groups[1].Value, out valor) ? valor : new Version(0, 0);
    }
}
