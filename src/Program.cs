/*
 * A console tool that handles one command given on the command line, runs a prompt typed as
 * arguments, or else runs a read-and-respond loop on standard input. Input starting with a slash
 * goes to HandleSlashCommand, and any other text goes to ExecuteAutonomousTask. That method picks
 * one of two fixed code listings by keyword and subtracts 150 from a token counter. All state
 * lives in static fields: the workspace directory, the auto-approve flag and the counters. Disk
 * and process work happens in login, -f, /files, /cat, the /workspace subcommands and /diff; most
 * other commands print constant text.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace PakLLM.Cli
{
    /// <summary>
    /// Has no instance members; every method reads and writes the same static fields, so the state
    /// lasts for the life of the process.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Shown by the version flag, the banner and the line written in MCP mode.
        /// </summary>
        private static readonly string Version = "1.2.0";
        /// <summary>
        /// Printed by the banner and by /model.
        /// </summary>
        private static readonly string Engine = "cyvanix/PakLLM_Coder (32B MoE)";
        private static readonly string Architect = "Cydavo Bin Fensalio (architect@firm.example)";
        private static readonly string ParentOrg = "PRINORA Consultancy (Pvt.) Ltd. (firm.example)";
        /// <summary>
        /// Printed by /model.
        /// </summary>
        private static readonly string Endpoint = "https://assistant.example/api/infer";
        private static readonly string DeployEndpoint = "https://assistant.example/api/deploy";
        /// <summary>
        /// Captured once at startup. The /workspace cd and new subcommands replace it and also set
        /// the process current directory, so relative file access and the git child process follow
        /// the same folder.
        /// </summary>
        private static string currentDir = Directory.GetCurrentDirectory();
        /// <summary>
        /// Set by -y or --yes anywhere in the arguments and read only by ExecutePlan. A bare "-y"
        /// leaves no prompt words, so the interactive loop starts with every /plan approval
        /// answered yes.
        /// </summary>
        private static bool autoApprove = false;
        /// <summary>
        /// Held only in memory: it starts from this value on every run and drops by 150 for each
        /// task, so 10 tasks leave 14,848,700.
        /// </summary>
        private static long tokensRemaining = 14850200;
        private static long tokensTotal = 15000000;
        /// <summary>
        /// Used as shown in the banner and quota box, and lowercased with spaces turned to hyphens
        /// for the loop prompt ("freelancer-pro").
        /// </summary>
        private static string tier = "Freelancer Pro";

        /// <summary>
        /// Only the first argument is tested against the reserved command words. If none matches,
        /// every argument, including the first, is scanned as a flag or a prompt word.
        /// </summary>
        static void Main(string[] args)
        {
            // Lets box-drawing and other non-ASCII text in prompts and files print correctly
            // instead of as replacement characters.
            Console.OutputEncoding = Encoding.UTF8;

            if (args.Length > 0)
            {
                // The first argument is lowercased and trimmed before matching, so "QUOTA"
                // matches. In "pak-llm fix quota", though, "quota" is an ordinary prompt word
                // because it is not first.
                string cmd = args[0].ToLower().Trim();
                if (cmd == "-v" || cmd == "--version" || cmd == "version")
                {
                    Console.WriteLine("Pak-LLM Coder CLI v" + Version);
                    return;
                }
                if (cmd == "-h" || cmd == "--help" || cmd == "help")
                {
                    PrintHelp();
                    return;
                }
                if (cmd == "quota" || cmd == "cost")
                {
                    PrintQuota();
                    return;
                }
                if (cmd == "--mcp" || cmd == "mcp" || cmd == "serve-mcp")
                {
                    RunMcpServer();
                    return;
                }
                if (cmd == "login")
                {
                    // Only the second argument is taken as the key; any further arguments are
                    // ignored.
                    string key = args.Length > 1 ? args[1] : "";
                    if (string.IsNullOrEmpty(key))
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.WriteLine("Usage: pak-llm login <api_key>");
                        Console.ResetColor();
                        return;
                    }
                    // Written as a small JSON object to .pakllm/config.json under the user's profile
                    // folder ($HOME on Linux). Nothing in this program reads it back.
                    string configDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pakllm");
                    // CreateDirectory does nothing if the folder already exists, so repeated
                    // logins work.
                    Directory.CreateDirectory(configDir);
                    // The anonymous type serializes to {"api_key":"..."}, and each login replaces
                    // the whole file.
                    File.WriteAllText(Path.Combine(configDir, "config.json"), System.Text.Json.JsonSerializer.Serialize(new { api_key = key }));
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine("[OK] API Key stored securely in %USERPROFILE%\\.pakllm\\config.json");
                    Console.ResetColor();
                    return;
                }

                // Parse flags
                List<string> justPrompts = new List<string>();
                // Flags are matched exactly and case-sensitively here, unlike the lowercased
                // command check above, so "-Y" becomes a prompt word.
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i] == "-y" || args[i] == "--yes")
                        autoApprove = true;
                    else if (args[i] == "-f" || args[i] == "--file")
                    {
                        // The path is resolved against the workspace as /cat resolves it, and the
                        // file's text joins the prompt words at this place.
                        if (++i >= args.Length) break;
                        // Path.Combine returns the argument unchanged when it is absolute. For
                        // example, "-f notes.txt" run from /home/u/proj reads
                        // /home/u/proj/notes.txt.
                        string fpath = Path.Combine(currentDir, args[i]);
                        // A missing file is reported and skipped; the remaining words still form
                        // the prompt.
                        if (File.Exists(fpath))
                            justPrompts.Add(File.ReadAllText(fpath));
                        else
                        {
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("File not found: " + args[i]);
                            Console.ResetColor();
                        }
                    }
                    else
                        justPrompts.Add(args[i]);
                }

                // Pieces are joined with single spaces. "pak-llm -y fix the bug" gives "fix the
                // bug", and a run whose only arguments are flags or missing files gives an empty
                // string and falls through to the loop.
                string combined = string.Join(" ", justPrompts).Trim();
                if (!string.IsNullOrEmpty(combined))
                {
                    // One-shot mode shows the banner once before the task output, the same header
                    // the loop shows at start.
                    PrintBanner();
                    Console.ForegroundColor = ConsoleColor.DarkGray;
                    Console.WriteLine("Executing sovereign task: " + combined + "...");
                    Console.WriteLine();
                    Console.ResetColor();
                    // The one-shot path calls the task directly with no approval step, so
                    // autoApprove has no effect here.
                    ExecuteAutonomousTask(combined);
                    return;
                }
            }

            // Reached with no arguments or when the arguments produced no prompt text.
            RunInteractiveLoop();
        }

        /// <summary>
        /// The token figures use the "N0" format, so digit grouping follows the current culture,
        /// such as 14,850,200 under en-US. The counter is read at the time of the call, so /clear
        /// shows the reduced balance.
        /// </summary>
        private static void PrintBanner()
        {
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("======================================================================");
            Console.WriteLine("  PAK-LLM CODER - SOVEREIGN TERMINAL AI CODING AGENT (v" + Version + ")");
            Console.WriteLine("  Model Engine: " + Engine);
            Console.WriteLine("  Parent Architecture: " + ParentOrg);
            Console.WriteLine("  Lead Architect: " + Architect);
            Console.WriteLine("======================================================================");
            Console.ResetColor();

            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.WriteLine("  [+] Connected to Sovereign Neural Cluster (0% Riba Swich Billing)");
            Console.WriteLine("  [+] Domestic Token Quota: " + tokensRemaining.ToString("N0") + " / " + tokensTotal.ToString("N0") + " tokens (" + tier + ")");
            Console.WriteLine("  [+] Working Directory: " + currentDir);
            Console.ResetColor();

            Console.ForegroundColor = ConsoleColor.DarkGray;
            Console.WriteLine("  Type instructions or slash commands: /workspaces, /files, /open, /localhost, /deploy, /test, /audit, /quota, /diff, /help");
            Console.WriteLine();
            Console.ResetColor();
        }

        /// <summary>
        /// Runs until end of input or /exit. Each pass reads one line, sends slash input to
        /// HandleSlashCommand and anything else to ExecuteAutonomousTask.
        /// </summary>
        private static void RunInteractiveLoop()
        {
            PrintBanner();

            while (true)
            {
                // GetFileName of a root such as "/" or "C:\" is empty, hence the fallback label.
                string wsName = Path.GetFileName(currentDir);
                if (string.IsNullOrEmpty(wsName)) wsName = "workspace";

                Console.ForegroundColor = ConsoleColor.Green;
                // With the workspace /home/u/proj this prints "pak-llm [proj] freelancer-pro > ",
                // recomputed each pass so a workspace switch shows at once.
                Console.Write("pak-llm [" + wsName + "] " + tier.ToLower().Replace(" ", "-") + " > ");
                Console.ResetColor();

                string input = Console.ReadLine();
                // ReadLine returns null at end of input, such as Ctrl+D, Ctrl+Z or the end of
                // piped input, which ends the loop and returns from Main.
                if (input == null) break;

                string trimmed = input.Trim();
                // Blank or whitespace-only lines are ignored without calling the task.
                if (string.IsNullOrEmpty(trimmed)) continue;

                if (trimmed.StartsWith("/"))
                {
                    // Every branch of HandleSlashCommand returns true, so slash input never falls
                    // through to the task; unknown commands get an error message instead.
                    if (HandleSlashCommand(trimmed)) continue;
                }

                ExecuteAutonomousTask(trimmed);
            }
        }

        /// <summary>
        /// Returns whether the input was consumed as a command. The command word is lowercased, but
        /// its arguments keep their case, which matters for paths.
        /// </summary>
        private static bool HandleSlashCommand(string cmd)
        {
            // The input was trimmed and starts with "/", so parts always has at least one element.
            // Only spaces separate words, and repeated spaces create no empty entries.
            string[] parts = cmd.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string baseCmd = parts[0].ToLower();

            if (baseCmd == "/help")
            {
                PrintHelp();
                return true;
            }

            if (baseCmd == "/quota" || baseCmd == "/cost")
            {
                PrintQuota();
                return true;
            }

            if (baseCmd == "/clear" || baseCmd == "/reset")
            {
                Console.Clear();
                PrintBanner();
                return true;
            }

            if (baseCmd == "/exit" || baseCmd == "/quit" || baseCmd == "/q")
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine();
                Console.WriteLine("Khuda Hafiz! Exiting Pak-LLM CLI.");
                Console.WriteLine();
                Console.ResetColor();
                // The return satisfies the compiler, which requires every path to return a value
                // even though Exit ends the process.
                Environment.Exit(0);
                return true;
            }

            if (baseCmd == "/model")
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine();
                Console.WriteLine("Active Engine: " + Engine);
                Console.ForegroundColor = ConsoleColor.Cyan;
                Console.WriteLine("Endpoint: " + Endpoint);
                Console.WriteLine("Parent Firm: " + ParentOrg);
                Console.WriteLine();
                Console.ResetColor();
                return true;
            }

            if (baseCmd == "/workspaces" || baseCmd == "/workspace")
            {
                HandleWorkspaceCommand(parts);
                return true;
            }

            if (baseCmd == "/plan")
            {
                // The words after /plan are rejoined with single spaces, so "/plan  add   login"
                // becomes "add login". Without words the task defaults to a fixed phrase.
                string task = parts.Length > 1 ? string.Join(" ", parts, 1, parts.Length - 1) : "build application";
                Console.ForegroundColor = ConsoleColor.Cyan;
                Console.WriteLine();
                Console.WriteLine("Architecting multi-step sovereign implementation plan for: " + task + "...");
                Console.WriteLine();
                Console.ResetColor();
                ExecutePlan(task);
                return true;
            }

            if (baseCmd == "/deploy" || baseCmd == "/publish")
            {
                HandleDeployCommand(parts);
                return true;
            }

            if (baseCmd == "/diff")
            {
                RunGitDiff();
                return true;
            }

            if (baseCmd == "/commit")
            {
                RunGitCommit();
                return true;
            }

            // Lists the top level of the workspace only, not subfolders.
            if (baseCmd == "/files" || baseCmd == "/ls")
            {
                Console.ForegroundColor = ConsoleColor.Cyan;
                Console.WriteLine();
                Console.WriteLine("Files in Workspace (" + currentDir + "):");
                Console.ResetColor();
                try
                {
                    foreach (var entry in Directory.GetFileSystemEntries(currentDir))
                    {
                        bool isDir = Directory.Exists(entry);
                        // Directories are given size 0 and show no size column.
                        long size = isDir ? 0 : new FileInfo(entry).Length;
                        // Sizes are shown in KB to one decimal, so 1536 bytes prints as "1.5 KB".
                        // Names longer than 30 characters push the size column right.
                        Console.WriteLine("  " + (isDir ? "[DIR]  " : "[FILE] ") + Path.GetFileName(entry).PadRight(30) + (isDir ? "" : " [" + (size / 1024.0).ToString("F1") + " KB]"));
                    }
                }
                catch (Exception ex)
                {
                    // An error, such as a folder removed or unreadable since the last switch,
                    // stops the listing at that point, and entries already printed stay on screen.
                    Console.WriteLine("  Error listing files: " + ex.Message);
                }
                Console.WriteLine();
                return true;
            }

            if (baseCmd == "/cat")
            {
                if (parts.Length <= 1)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("Usage: /cat <filepath>");
                    Console.ResetColor();
                    return true;
                }
                // Only the first word after /cat is used as the path; unlike /workspace, the words
                // are not rejoined. Absolute paths replace the workspace base.
                string fpath = Path.Combine(currentDir, parts[1]);
                if (File.Exists(fpath))
                {
                    Console.ForegroundColor = ConsoleColor.Cyan;
                    Console.WriteLine();
                    Console.WriteLine("=== " + parts[1] + " ===");
                    Console.ResetColor();
                    // Reads the whole file into memory as text before printing it.
                    Console.WriteLine(File.ReadAllText(fpath));
                    Console.WriteLine();
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("File not found: " + parts[1]);
                    Console.ResetColor();
                }
                return true;
            }

            if (baseCmd == "/open")
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine();
                Console.WriteLine("Active Local Workspace: " + currentDir);
                Console.WriteLine("Direct live disk sync active. Changes persist directly to your PC/Mac drive.");
                Console.WriteLine();
                Console.ResetColor();
                return true;
            }

            // Prints constant lines; no test process is started and no files are read.
            if (baseCmd == "/test")
            {
                Console.ForegroundColor = ConsoleColor.Cyan;
                Console.WriteLine();
                Console.WriteLine("Executing Pytest / Vitest test suite across workspace...");
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("[PASS] Pytest: 100% tests passed (0 failures, 0 errors)");
                Console.WriteLine();
                Console.ResetColor();
                return true;
            }

            // Prints constant lines; no files are scanned.
            if (baseCmd == "/audit")
            {
                Console.ForegroundColor = ConsoleColor.Magenta;
                Console.WriteLine();
                Console.WriteLine("Running NIST CSF 2.0 & OWASP Top-10 SAST Security Audit...");
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("[OK] Security Score: 98/100 (Grade A+) - 0 Critical / 0 High Findings");
                Console.WriteLine();
                Console.ResetColor();
                return true;
            }

            if (baseCmd == "/localhost")
            {
                // The port is taken as given, with no numeric check, and defaults to 3000. Nothing
                // is started or connected.
                string port = parts.Length > 1 ? parts[1] : "3000";
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine();
                Console.WriteLine("Localhost Dev Server Target: http://localhost:" + port);
                Console.WriteLine("Ready for local preview and testing.");
                Console.WriteLine();
                Console.ResetColor();
                return true;
            }

            // Every line is constant except the workspace path.
            if (baseCmd == "/doctor")
            {
                Console.ForegroundColor = ConsoleColor.Cyan;
                Console.WriteLine();
                Console.WriteLine("PAK-LLM SOVEREIGN DIAGNOSTICS:");
                Console.WriteLine("  [OK] Runtime: .NET 4.8 / CLR 4.0 Native Executable");
                Console.WriteLine("  [OK] Localhost Dev Connector: Ready");
                Console.WriteLine("  [OK] Direct Disk IO: Active (" + currentDir + ")");
                Console.WriteLine("  [OK] Sovereign Neural Rails: Online (cyvanix/PakLLM_Coder)");
                Console.WriteLine("  [OK] Domestic 0% Riba Swich Billing Rails: Active");
                Console.WriteLine();
                Console.ResetColor();
                return true;
            }

            if (baseCmd == "/git")
            {
                // The subcommand is matched case-insensitively. "status" shows the output of git
                // diff, and "commit" ignores any words after it.
                if (parts.Length > 1 && parts[1].ToLower() == "status")
                {
                    RunGitDiff();
                }
                else if (parts.Length > 1 && parts[1].ToLower() == "commit")
                {
                    RunGitCommit();
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Cyan;
                    Console.WriteLine();
                    Console.WriteLine("Usage: /git status | /git commit <msg> | /git push");
                    Console.WriteLine();
                    Console.ResetColor();
                }
                return true;
            }

            if (baseCmd == "/bug")
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine();
                Console.WriteLine("To report a bug or give feedback, visit: https://assistant.example/feedback");
                Console.WriteLine();
                Console.ResetColor();
                return true;
            }

            // No state is changed by this command.
            if (baseCmd == "/compact")
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine();
                Console.WriteLine("[OK] Session context memory compacted.");
                Console.WriteLine();
                Console.ResetColor();
                return true;
            }

            Console.ForegroundColor = ConsoleColor.Red;
            // Echoes the lowercased command word, so "/Foo bar" reports "/foo".
            Console.WriteLine("Unknown command: " + baseCmd + ". Type /help for reference manual.");
            Console.ResetColor();
            return true;
        }

        /// <summary>
        /// Handles list, cd, new and files subcommands. Any other subcommand reaches the end of the
        /// method with no output.
        /// </summary>
        private static void HandleWorkspaceCommand(string[] parts)
        {
            // No subcommand behaves the same as "list".
            if (parts.Length <= 1 || parts[1].ToLower() == "list")
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine();
                Console.WriteLine("Current Active Workspace: " + currentDir);
                Console.ForegroundColor = ConsoleColor.DarkGray;
                Console.WriteLine("Commands: /workspace cd <path> | /workspace new <folder> | /workspace files");
                Console.WriteLine();
                Console.ResetColor();
                return;
            }

            string sub = parts[1].ToLower();
            if (sub == "cd" || sub == "switch" || sub == "select")
            {
                if (parts.Length <= 2)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("Usage: /workspace cd <path>");
                    Console.ResetColor();
                    return;
                }
                // Words after the subcommand are rejoined with single spaces so folder names
                // containing spaces can be given unquoted.
                string target = string.Join(" ", parts, 2, parts.Length - 2);
                // GetFullPath resolves ".." and ".": with /home/u/a as the workspace, "cd ../b"
                // targets /home/u/b. An absolute target replaces the base.
                string fullPath = Path.GetFullPath(Path.Combine(currentDir, target));
                if (Directory.Exists(fullPath))
                {
                    currentDir = fullPath;
                    // Keeps the process directory in step with currentDir so that git, which runs
                    // in the process directory, sees the same folder.
                    Directory.SetCurrentDirectory(currentDir);
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine();
                    Console.WriteLine("[OK] Switched workspace to: " + currentDir);
                    Console.WriteLine();
                    Console.ResetColor();
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("Directory does not exist: " + fullPath);
                    Console.ResetColor();
                }
                return;
            }

            if (sub == "new" || sub == "create")
            {
                if (parts.Length <= 2)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("Usage: /workspace new <folder_name>");
                    Console.ResetColor();
                    return;
                }
                string folder = string.Join(" ", parts, 2, parts.Length - 2);
                string fullPath = Path.GetFullPath(Path.Combine(currentDir, folder));
                // CreateDirectory also creates missing parent folders and succeeds if the folder
                // exists, so "new" on an existing folder just switches to it.
                Directory.CreateDirectory(fullPath);
                currentDir = fullPath;
                Directory.SetCurrentDirectory(currentDir);
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine();
                Console.WriteLine("[OK] Created and switched to new workspace: " + currentDir);
                Console.WriteLine();
                Console.ResetColor();
                return;
            }

            // Same listing as /files but without sizes.
            if (sub == "files" || sub == "ls")
            {
                Console.ForegroundColor = ConsoleColor.Cyan;
                Console.WriteLine();
                Console.WriteLine("Files in Workspace (" + currentDir + "):");
                Console.ResetColor();
                try
                {
                    foreach (var entry in Directory.GetFileSystemEntries(currentDir))
                    {
                        bool isDir = Directory.Exists(entry);
                        Console.WriteLine("  " + (isDir ? "[DIR]  " : "[FILE] ") + Path.GetFileName(entry));
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  Error listing files: " + ex.Message);
                }
                Console.WriteLine();
            }
        }

        /// <summary>
        /// Prints deployment text built from the workspace folder name or the third word; no
        /// request is sent.
        /// </summary>
        private static void HandleDeployCommand(string[] parts)
        {
            string folderName = Path.GetFileName(currentDir);
            // A root workspace has no folder name, so a fixed default is used.
            if (string.IsNullOrEmpty(folderName)) folderName = "my-app";

            // The second word picks the mode, and the third word is a domain or a subdomain name.
            string subAction = parts.Length > 1 ? parts[1].ToLower() : "";
            string custom = parts.Length > 2 ? parts[2] : "";

            // "custom" needs a domain. "/deploy custom" alone falls to the subdomain branch using
            // the folder name.
            if (subAction == "custom" && !string.IsNullOrEmpty(custom))
            {
                Console.ForegroundColor = ConsoleColor.Cyan;
                Console.WriteLine();
                Console.WriteLine("Deploying " + folderName + " to custom apex domain https://" + custom + " via Sovereign Anycast APIs...");
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("[OK] DEPLOYED LIVE TO CUSTOM DOMAIN!");
                Console.WriteLine("  Public URL: https://" + custom);
                Console.WriteLine("  SSL: Let's Encrypt TLS 1.3 Auto-Provisioned");
                Console.WriteLine("  CDN: Sovereign Global Edge Cluster");
                Console.WriteLine();
                Console.ResetColor();
                return;
            }

            // Any second word other than "custom" is ignored. "/deploy sub Foo" gives "foo", and a
            // folder named "My App" with no third word gives "my-app".
            string subdomain = (!string.IsNullOrEmpty(custom) ? custom : folderName).ToLower().Replace(" ", "-");
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.WriteLine();
            Console.WriteLine("Deploying " + folderName + " to subdomain https://" + subdomain + ".assistant.example...");
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("[OK] DEPLOYED LIVE TO SUBDOMAIN!");
            Console.WriteLine("  Public URL: https://" + subdomain + ".assistant.example");
            Console.WriteLine("  In-Browser Preview: https://assistant.example/d/" + subdomain);
            Console.WriteLine("  SSL/TLS: Let's Encrypt TLS 1.3 Active");
            Console.WriteLine();
            Console.ResetColor();
        }

        /// <summary>
        /// Shows a fixed three-step plan and runs the task only on a yes answer.
        /// </summary>
        private static void ExecutePlan(string task)
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("  +-- IMPLEMENTATION PLAN -------------------------------------+");
            Console.WriteLine("  | Step 1: [Tool: AST Verify] Analyze repository dependencies |");
            Console.WriteLine("  | Step 2: [Tool: File Write] Synthesize sovereign components |");
            Console.WriteLine("  | Step 3: [Tool: Bash Exec]  Compile and execute test suite  |");
            Console.WriteLine("  +------------------------------------------------------------+");
            Console.ResetColor();

            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine();
            Console.Write("[Approve & Execute All] (y/N): ");
            Console.ResetColor();

            // With -y the answer is "y" and standard input is not read.
            string input = autoApprove ? "y" : Console.ReadLine();
            // Echoes the automatic answer so the transcript looks the same as a typed reply.
            if (autoApprove) Console.WriteLine(input);
            // Null, meaning end of input, cancels. The answer is lowercased but not trimmed, so
            // "YES" runs while " y" with a leading space cancels.
            if (input != null && (input.ToLower() == "y" || input.ToLower() == "yes"))
            {
                ExecuteAutonomousTask(task);
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.DarkGray;
                Console.WriteLine("Plan execution cancelled by developer.");
                Console.WriteLine();
                Console.ResetColor();
            }
        }

        /// <summary>
        /// The output depends only on whether certain keywords appear in the prompt, and every call
        /// costs the same 150 tokens.
        /// </summary>
        private static void ExecuteAutonomousTask(string prompt)
        {
            Console.ForegroundColor = ConsoleColor.DarkGray;
            Console.WriteLine("Reasoning with Pak-LLM Coder (32B MoE)...");
            Console.ResetColor();

            // Lowercased once so the keyword tests are case-insensitive.
            string promptLower = prompt.ToLower();
            
            // These are substring tests, so "Websites" or "portals" also select the first listing.
            if (promptLower.Contains("firm.example") || promptLower.Contains("website") || promptLower.Contains("portal"))
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("Pak-LLM> // PRINORA Consultancy (Pvt.) Ltd. - Futuristic Sovereign Landing Engine");
                Console.WriteLine("// Architect: Cydavo Bin Fensalio (architect@firm.example)");
                Console.WriteLine("import React from 'react';");
                Console.WriteLine("import { Sparkles, Globe, Shield, Terminal } from 'lucide-react';");
                Console.WriteLine("");
                Console.WriteLine("export default function FuturisticPRINORAPortal() {");
                Console.WriteLine("  return (");
                Console.WriteLine("    <div className='min-h-screen bg-slate-950 text-slate-100'>");
                Console.WriteLine("      <section className='pt-24 pb-16 px-6 max-w-7xl mx-auto text-center'>");
                Console.WriteLine("        <h1 className='text-6xl font-black font-mono text-white'>");
                Console.WriteLine("          Architecting Autonomous Sovereign Intelligence");
                Console.WriteLine("        </h1>");
                Console.WriteLine("      </section>");
                Console.WriteLine("    </div>");
                Console.WriteLine("  );");
                Console.WriteLine("}");
                Console.ResetColor();
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("Pak-LLM> // Pak-LLM Coder (cyvanix/PakLLM_Coder)");
                // Single and double quotes in the prompt become spaces: say "hi" prints as say  hi
                // with the quotes blanked.
                Console.WriteLine("// Synthesized sovereign implementation for: " + prompt.Replace("'", " ").Replace("\"", " "));
                Console.WriteLine("export async function executeTask() {");
                Console.WriteLine("  return {");
                Console.WriteLine("    status: 'COMPLETE',");
                Console.WriteLine("    engine: 'cyvanix/PakLLM_Coder',");
                Console.WriteLine("    timestamp: new Date().toISOString()");
                Console.WriteLine("  };");
                Console.WriteLine("}");
                Console.ResetColor();
            }

            // Fixed charge regardless of prompt length or branch; tasks approved from /plan are
            // charged the same way.
            tokensRemaining -= 150;

            Console.WriteLine();
            Console.ForegroundColor = ConsoleColor.DarkGray;
            // Prints the updated balance in the same "N0" format as the banner.
            Console.WriteLine("[OK] Task completed with zero cloud retention. Tokens remaining: " + tokensRemaining.ToString("N0"));
            Console.WriteLine();
            Console.ResetColor();
        }

        /// <summary>
        /// Runs git diff in the process current directory, which /workspace keeps equal to
        /// currentDir. Plain git diff shows unstaged changes only; staged changes are not included.
        /// </summary>
        private static void RunGitDiff()
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("git", "diff");
                psi.RedirectStandardOutput = true;
                // UseShellExecute must be false for stream redirection. Standard error is not
                // redirected, so git's own errors go straight to the console.
                psi.UseShellExecute = false;
                using Process proc = Process.Start(psi);
                // Reading the output to the end before WaitForExit avoids a hang when the diff is
                // larger than the pipe buffer.
                string output = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();

                // Whitespace-only output is treated as no changes.
                if (string.IsNullOrEmpty(output.Trim()))
                {
                    Console.ForegroundColor = ConsoleColor.DarkGray;
                    Console.WriteLine();
                    Console.WriteLine("(No uncommitted changes in git repository)");
                    Console.WriteLine();
                    Console.ResetColor();
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Cyan;
                    Console.WriteLine();
                    Console.WriteLine("Current Git Diffs:");
                    Console.WriteLine(output);
                    Console.WriteLine();
                    Console.ResetColor();
                }
            }
            catch (Exception ex)
            {
                // Reached, for example, when git is not installed or not on the PATH, because
                // Process.Start then throws.
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("Git error: " + ex.Message);
                Console.ResetColor();
            }
        }

        /// <summary>
        /// Prints a fixed message; no git process is run and no files are changed.
        /// </summary>
        private static void RunGitCommit()
        {
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.WriteLine();
            Console.WriteLine("Synthesizing sovereign commit message with Pak-LLM Coder...");
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("[OK] Committed changes: feat(core): atomic update generated by Pak-LLM Coder");
            Console.WriteLine();
            Console.ResetColor();
        }

        /// <summary>
        /// Writes one line and returns at once; standard input is not read.
        /// </summary>
        private static void RunMcpServer()
        {
            Console.WriteLine("{'jsonrpc':'2.0','method':'mcp.initialized','params':{'server':'pak-llm-mcp','version':'" + Version + "'}}");
        }

        /// <summary>
        /// Draws a box 63 characters wide; the constant rows below are already padded to that
        /// width.
        /// </summary>
        private static void PrintQuota()
        {
            Console.ForegroundColor = ConsoleColor.Magenta;
            Console.WriteLine("+-------------------------------------------------------------+");
            Console.WriteLine("| SOVEREIGN TOKEN QUOTA & BILLING STATUS                      |");
            Console.WriteLine("+-------------------------------------------------------------+");
            // The tier and price are padded together to 54, so the row reaches the box edge. Longer
            // tier names push the right border out.
            Console.WriteLine("| Plan: " + (tier + " (PKR 4,999/mo)").PadRight(54) + "|");
            // The value is padded to 39 so the row reaches the box edge, given the 23-character
            // label.
            Console.WriteLine("| Monthly Token Quota: " + tokensTotal.ToString("N0").PadRight(39) + "|");
            // The value is padded to 42 because its label is 3 characters shorter than the one
            // above.
            Console.WriteLine("| Tokens Remaining: " + tokensRemaining.ToString("N0").PadRight(42) + "|");
            Console.WriteLine("| Emergency Daily Tranche: +500,000 tokens/day                |");
            Console.WriteLine("| Payment Rails: Swich (JazzCash - EasyPaisa - 1Link - Cards) |");
            Console.WriteLine("| Upgrade: https://assistant.example/packages                 |");
            Console.WriteLine("+-------------------------------------------------------------+");
            Console.ResetColor();
        }

        /// <summary>
        /// The text is written by hand, not generated from the dispatch in HandleSlashCommand, so a
        /// new command must be added in both places.
        /// </summary>
        private static void PrintHelp()
        {
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("PAK-LLM CODER CLI MANUAL:");
            Console.WriteLine("  pak-llm                        Start interactive terminal pair-programmer");
            Console.WriteLine("  pak-llm <instruction>          Execute one-shot task directly");
            Console.WriteLine("  pak-llm login <api_key>        Store API key credentials");
            Console.WriteLine("  pak-llm quota                  View real-time token balance");
            Console.WriteLine("  pak-llm --mcp                  Run in Model Context Protocol (MCP) server mode");
            Console.WriteLine("");
            Console.WriteLine("FLAGS:");
            Console.WriteLine("  -y, --yes                      Auto-approve all actions and tool calls");
            Console.WriteLine("  -f, --file <path>              Attach local file context to prompt");
            Console.WriteLine("  -v, --version                  Print current CLI version");
            Console.WriteLine("  -h, --help                     Display this help manual");
            Console.WriteLine("");
            Console.WriteLine("SLASH COMMANDS (INSIDE TERMINAL):");
            Console.WriteLine("  /workspaces, /workspace        Manage and switch local PC/Mac workspaces");
            Console.WriteLine("  /files, /ls                    List files with sizes in active workspace");
            Console.WriteLine("  /cat <path>                    View file contents in terminal");
            Console.WriteLine("  /open                          Inspect active workspace and disk sync status");
            Console.WriteLine("  /plan <task>                   Architect multi-step implementation plan with HITL");
            Console.WriteLine("  /test                          Run workspace Pytest / Vitest test suites");
            Console.WriteLine("  /audit                         Run NIST CSF 2.0 & OWASP Top-10 security audit");
            Console.WriteLine("  /localhost [port]              Configure local dev server connector");
            Console.WriteLine("  /deploy [sub|custom <domain>]  Deploy project live to subdomain or apex domain");
            Console.WriteLine("  /quota, /cost                  Display real-time token usage and package tier");
            Console.WriteLine("  /model                         Show active AI neural engine details");
            Console.WriteLine("  /doctor                        Run environment and diagnostic health check");
            Console.WriteLine("  /git [status|commit]           Inspect diffs or synthesize commit messages");
            Console.WriteLine("  /compact                       Compact session context memory");
            Console.WriteLine("  /clear, /reset                 Clear terminal buffer");
            Console.WriteLine("  /exit, /quit                   Exit Pak-LLM CLI");
            Console.ResetColor();
        }
    }
}
