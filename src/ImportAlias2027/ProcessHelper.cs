/*
 * Runs an executable with a hidden window and waits for it while keeping Rhino responsive. It
 * returns the exit code, or -1 when no file name is given or anything throws.
 */
using System;
using System.Diagnostics;
using Rhino;

namespace ImportAlias2027
{
    public static class ProcessHelper
    {
        public static int RunAndWait(string filename, string arguments)
        {
            if (string.IsNullOrEmpty(filename))
                return -1;

            Process proc = null;
            // This stays -1 unless the process runs to exit, so start failures also report -1.
            int finalExitCode = -1;

            try
            {
                proc = new Process();
                proc.StartInfo.FileName = filename;
                proc.StartInfo.Arguments = arguments;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.Start();

                // Waiting in 200 ms slices and calling RhinoApp.Wait between them lets Rhino
                // handle pending messages instead of freezing until the child ends.
                while (!proc.HasExited)
                {
                    proc.WaitForExit(200);
                    RhinoApp.Wait();
                }

                finalExitCode = proc.ExitCode;
            }
            catch (Exception ex)
            {
                RhinoApp.WriteLine(ex.Message);
            }
            finally
            {
                if (proc != null)
                {
                    proc.Close();
                    proc.Dispose();
                }
            }

            return finalExitCode;
        }
    }
}
