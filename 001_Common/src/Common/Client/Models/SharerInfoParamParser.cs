/*
 * Evaluates the {Type | arg | …} expressions embedded in sharer info values, checks templates and
 * reads INI files. TryCompute repeatedly takes the innermost brace group from
 * GetMostNestedSpecialParam, evaluates it with TryComputeSpecialParam and puts the result back, so
 * inner expressions feed outer ones. The supported types read the registry through the optional
 * IRegistryHelper, a file version, an environment variable or screen metric, a line of a text
 * file, or an INI key.
 */
using Common.Client.Interfaces;
using IniParser;
using IniParser.Model;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Common.Client.Models
{
    public static class SharerInfoParamParser
    {
        private static readonly ILog log = LogManager.GetLogger("SharerInfoParamParser");
        /// <summary>
        /// Separates the type and its arguments inside a brace group.
        /// </summary>
        private static readonly char delimiter = '|';

        internal class SpecialParamType
        {
            internal const string Registry = "Registry";
            internal const string FileVersion = "FileVersion";
            internal const string Environment = "Environment";
            internal const string FileLine = "FileLine";
            internal const string Ini = "Ini";
        }

        public enum SystemMetric : int
        {
            VirtualScreenWidth = 0x0000004e,
            VirtualScreenHeight = 0x0000004f,
            NumberOfMonitors = 0x00000050,
        }

        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(SystemMetric metric);

        public static bool TryCompute(string value, out string result, out List<string> invalidSpecialParams, IRegistryHelper registryHelper = null)
        {
            invalidSpecialParams = new List<string>();
            result = value;
            bool isSuccess = true;
            // Each pass finds the innermost group in the current text. After "{Environment | {Ini
            // | a.ini | S | K}}" has its inner Ini group replaced with, say, PATH, the next pass
            // evaluates "{Environment | PATH}". The loop ends once no complete brace pair remains.
            for (string specialParam = GetMostNestedSpecialParam(result); !string.IsNullOrEmpty(specialParam); specialParam = GetMostNestedSpecialParam(result))
            {
                string computedSpecialParam;
                if (!TryComputeSpecialParam(specialParam, out computedSpecialParam, registryHelper))
                {
                    invalidSpecialParams.Add(specialParam);
                    // A failure is recorded but evaluation continues, and the failed group is
                    // still replaced, usually by an empty string.
                    isSuccess = false;
                }
                // Replace swaps every occurrence of that group, not just the first; a null
                // computed value, as from a missing environment variable, removes the group
                // entirely.
                result = result.Replace(specialParam, computedSpecialParam);
            }

            return isSuccess;
        }

        public static bool TryComputeSpecialParam(string value, out string result, IRegistryHelper registryHelper = null)
        {
            result = value;
            if (!value.StartsWith("{") || !value.EndsWith("}")) { return true; } // We don't need to parse a simple text value

            // TrimStart and TrimEnd remove every leading '{' and trailing '}'; from here result
            // holds the inner text, which is what the Registry case returns when no helper is
            // given.
            result = result.TrimStart('{').TrimEnd('}');
            string[] paramParts = result.Split(delimiter);
            // Spaces and double quotes are trimmed from each part, so { Ini | "a.ini" | S | K }
            // yields Ini, a.ini, S and K.
            for (int i = 0; i < paramParts.Length; i++) { paramParts[i] = paramParts[i].Trim(' ', '\"'); }

            // First element of paramParts should be the type of the param
            switch (paramParts[0])
            {
                case SpecialParamType.Registry: // Ex : "{Registry | HKEY_LOCAL_MACHINE\\Software\\ExampleVendor | ID_INSTALL}"
                    // A malformed expression (wrong part count, bad line number, empty name,
                    // missing INI file, or empty section or key) returns false with empty text. A
                    // missing file for FileVersion or FileLine, an unreadable INI file, or a
                    // missing section or key returns true with empty text.
                    if (paramParts.Length != 3) { log.Error("Invalid number of parameter for expression: " + value); result = ""; return false; }
                    if (registryHelper != null)
                    {
                        result = registryHelper.RegRead(paramParts[1], paramParts[2], "").ToString();
                    }
                    break;
                case SpecialParamType.FileVersion: // Ex : "{FileVersion | /path/file.exe}"
                    if (paramParts.Length != 2) { log.Error("Invalid number of parameter for expression: " + value); result = ""; return false; }
                    if (!File.Exists(paramParts[1])) { log.Error("Couldn't find file in expression: " + value); result = ""; return true; }
                    // FileVersion is null when the file has no version resource, and TryCompute
                    // then removes the group.
                    result = FileVersionInfo.GetVersionInfo(paramParts[1]).FileVersion;
                    break;
                case SpecialParamType.Environment: // Ex : "{Environment | PATH}" or "{Environment | MachineName}"
                    if (paramParts.Length != 2) { log.Error("Invalid number of parameter for expression: " + value); result = ""; return false; }
                    if (string.IsNullOrEmpty(paramParts[1])) { log.Error("Environment param is empty: " + value); result = ""; return false; }
                    switch (paramParts[1])
                    {
                        case "MachineName":
                            // MachineName is read from the COMPUTERNAME environment variable
                            // rather than from a system call.
                            result = System.Environment.GetEnvironmentVariable("COMPUTERNAME");
                            break;
                        case "PrimaryScreenWidth":
                            // These two names report the VirtualScreenWidth and
                            // VirtualScreenHeight metrics, which span all monitors.
                            result = GetVirtualScreenWidth().ToString();
                            break;
                        case "PrimaryScreenHeight":
                            result = GetVirtualScreenHeight().ToString();
                            break;
                        case "ScreensCount":
                            result = GetSystemMetrics(SystemMetric.NumberOfMonitors).ToString();
                            break;
                        default:
                            // Any other name is looked up as an environment variable, and an unset
                            // one yields null.
                            result = System.Environment.GetEnvironmentVariable(paramParts[1]);
                            break;
                    }
                    break;
                case SpecialParamType.FileLine: // Ex : "{FileLine | 1 | /path/file.txt}
                    if (paramParts.Length != 3) { log.Error("Invalid number of parameter for expression: " + value); result = ""; return false; }
                    int lineIndex;
                    if (!int.TryParse(paramParts[1], out lineIndex)) { log.Error("Cannot parse line number in expression: " + value); result = ""; return false; }
                    if (!File.Exists(paramParts[2])) { log.Error("Couldn't find file in expression: " + value); result = ""; return true; }
                    try
                    {
                        // Line numbers start at 1: "{FileLine | 1 | f.txt}" returns the first
                        // line, while 0, a negative number or a number past the end gives null
                        // through ElementAtOrDefault.
                        result = File.ReadLines(paramParts[2]).ElementAtOrDefault(lineIndex - 1);
                    }
                    catch (Exception e)
                    {
                        log.Error("An error occurred while reading file " + paramParts[2], e);
                        result = "";
                        return false;
                    }
                    break;
                case SpecialParamType.Ini: // Ex : "{Ini | /path/ini.ini | Section1 | Key2}"
                    if (paramParts.Length != 4) { log.Error("Invalid number of parameter for expression: " + value); result = ""; return false; }

                    if (!File.Exists(paramParts[1])) { log.Error("Couldn't find file in expression: " + value); result = ""; return false; }
                    if (string.IsNullOrEmpty(paramParts[2])) { log.Error("Ini section name is null or empty in expression: " + value); result = ""; return false; }
                    if (string.IsNullOrEmpty(paramParts[3])) { log.Error("Ini key name is null or empty in expression: " + value); result = ""; return false; }

                    try
                    {
                        IniData iniData;
                        if (!TryReadIniFile(paramParts[1], out iniData)) { log.Error("Error: Cannot read ini file " + paramParts[1]); result = ""; return true; }

                        if (!iniData.Sections.ContainsSection(paramParts[2])) { log.Error("Error: couldn't find section name " + paramParts[2] + " in ini file " + paramParts[1]); result = ""; return true; }
                        if (!iniData[paramParts[2]].ContainsKey(paramParts[3])) { log.Error("Error: couldn't find key name " + paramParts[3] + " in section " + paramParts[2] + " of ini file " + paramParts[1]); result = ""; return true; }

                        result = iniData[paramParts[2]][paramParts[3]];
                    }
                    catch (Exception e)
                    {
                        log.Error("An error occurred while reading ini file " + paramParts[1], e);
                        result = "";
                        return true;
                    }
                    break;

                default: // We don't have any idea of how to parse this expression
                    // An unknown type yields its own name, so "{Hello}" becomes Hello and "{Foo |
                    // bar}" becomes Foo, and it still counts as success.
                    log.Warn("Couldn't evaluate expression: " + value); result = paramParts[0]; break;
            }

            return true;
        }

        /// <summary>
        /// Returns the leftmost deepest brace group, braces included, or empty when there is none.
        /// Example: "a{b{c}}{d}" gives "{c}". An unmatched '}' or '{' is ignored.
        /// </summary>
        public static string GetMostNestedSpecialParam(string value)
        {
            if (string.IsNullOrEmpty(value)) { return string.Empty; }

            var chars = value.ToCharArray();

            //Finding the most nested brackets
            Stack<int> stack = new Stack<int>();
            // After each character currentBracketDepth is set to the stack size, so when a '}' is
            // reached it still holds the depth of the group being closed, before the pop.
            int currentBracketDepth = 0;
            KeyValuePair<int, string> mostNestedSpecialParam = new KeyValuePair<int, string>(currentBracketDepth, "");
            for (int i = 0; i < chars.Length; i++)
            {
                // An unclosed '{' stays on the stack and raises the depth of everything after it;
                // in "{a{b}" the group "{b}" is reported at depth 2.
                if (chars[i] == '{')
                {
                    stack.Push(i);
                }
                if (chars[i] == '}' && stack.Count > 0)
                {
                    var curlyParamStartIndex = stack.Pop();
                    // The strict comparison keeps the first group that closes at the greatest
                    // depth, so "{x}{y}" returns "{x}"; the starting depth of 0 lets any closed
                    // group qualify.
                    if (currentBracketDepth > mostNestedSpecialParam.Key)
                    {
                        mostNestedSpecialParam = new KeyValuePair<int, string>(currentBracketDepth, value.Substring(curlyParamStartIndex, i - curlyParamStartIndex + 1));
                    }
                }
                currentBracketDepth = stack.Count;
            }

            return mostNestedSpecialParam.Value;
        }

        public static bool IsValidFormat(string rawSharerInfoTemplate, out string errorMessage, IRegistryHelper registryHelper = null)
        {
            errorMessage = "";
            List<string> invalidSpecialParams;
            string tempFile, parsingError;

            // The template is fully evaluated here, so the registry, files and environment are
            // actually read; only the success flag and the failed groups are used.
            if (!TryCompute(rawSharerInfoTemplate, out parsingError, out invalidSpecialParams, registryHelper))
            {
                errorMessage =
                    "Sharer info template has invalid format: invalid syntax of special params " + Environment.NewLine +
                    string.Join(Environment.NewLine, invalidSpecialParams);
            // Returns before any temporary file is created.
            return false;
            }

            // Randomly named file in the temporary folder, removed in finally.
            tempFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                // Parsing through a file matches how SharerInfo reads the same text, with the same
                // UTF-16 encoding; any exception from writing or parsing is reported as an INI
                // format error.
                File.WriteAllText(tempFile, rawSharerInfoTemplate, Encoding.Unicode);
            var parser = new FileIniDataParser();
                parser.ReadFile(tempFile, Encoding.Unicode);
                return true;
            }
            catch
            {
                errorMessage =
                    "Sharer info template has invalid format: cannot parse as an ini file";
                return false;
            }
            finally
            {
                if (File.Exists(tempFile))
                {
                    // Delete temp file
                    File.Delete(tempFile);
                }
            }
        }

        public static bool TryReadIniFile(string filePath, out IniData data)
        {
            // data starts as an empty IniData and is replaced only by a successful read, so
            // callers get an empty object on failure.
            data = new IniData();

            bool isSuccess = false;
            if (!File.Exists(filePath)) { log.Error("Cannot read ini file (" + filePath + ") - the file doesn't exist"); return false; }

            var parser = new FileIniDataParser();
            try
            {
                // UTF-16 is tried first; if that read throws, the file is read again as UTF-8.
                data = parser.ReadFile(filePath, Encoding.Unicode);
                isSuccess = true;
            }
            catch (Exception e)
            {
                log.Error("An error occurred while reading ini file (" + filePath + ") in unicode encoding - falling back to UTF8", e);
            }

            if (!isSuccess)
            {
                try
                {
                    data = parser.ReadFile(filePath, Encoding.UTF8);
                    isSuccess = true;
                }
                catch (Exception e)
                {
                    log.Error("An error occurred while reading ini file (" + filePath + ") in UTF8 encoding", e);
                }
            }

            return isSuccess;
        }

        public static int GetVirtualScreenWidth()
        {
            return GetSystemMetrics(SystemMetric.VirtualScreenWidth);
        }

        public static int GetVirtualScreenHeight()
        {
            return GetSystemMetrics(SystemMetric.VirtualScreenHeight);
        }
    }
}
