/*
 * Defines the main window of a preset editor. InitializeComponent builds the menus, the preset
 * list, the status strip and two buttons, and wires each Click to a handler here. Most handlers
 * hand a Module1 job to RunJob, which puts the job's returned message in the status label and
 * shows caught file errors in a message box. Handlers whose job may change GlobalB call
 * UpdateOffset afterwards to refresh the offset label. Choosing a game folder runs detection, then
 * the offset update, then the preset list refresh, in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace NFSPresetEd
{
	public partial class mainstart : Form
	{
		public mainstart()
		{
			bool initialized = false;
			try
			{
				this.InitializeComponent();
				initialized = true;
			}
			finally
			{
				// If InitializeComponent throws, the half-built form is disposed here and the
				// exception still propagates to the caller.
				if (!initialized)
				{
					base.Dispose(true);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					// The return skips base.Dispose(false), while the finally still calls
					// base.Dispose(true) even if releasing the components throws.
					this.ReleaseComponents();
					return;
				}
				finally
				{
					base.Dispose(true);
				}
			}
			base.Dispose(false);
		}

		private void ReleaseComponents()
		{
			IContainer container = this.components;
			// When components is null there is nothing to release, and disposal goes on in the
			// caller.
			if (container != null)
			{
				container.Dispose();
			}
		}

		/// <summary>
		/// Layout is suspended on the menu strip, the status strip and the form while controls are
		/// added, then resumed and performed once at the end.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(mainstart));
			this.menuStrip1 = new MenuStrip();
			this.fileToolStripMenuItem = new ToolStripMenuItem();
			this.openToolStripMenuItem = new ToolStripMenuItem();
			this.browseConfigFolderToolStripMenuItem = new ToolStripMenuItem();
			this.browsePresetsFolderToolStripMenuItem = new ToolStripMenuItem();
			this.browseGameFolderToolStripMenuItem = new ToolStripMenuItem();
			this.exitToolStripMenuItem = new ToolStripMenuItem();
			this.toolsToolStripMenuItem = new ToolStripMenuItem();
			this.refreshConfigViewToolStripMenuItem = new ToolStripMenuItem();
			this.unlockCompressedGlobalBToolStripMenuItem = new ToolStripMenuItem();
			this.exportsPresetsToolStripMenuItem = new ToolStripMenuItem();
			this.runTheGameToolStripMenuItem = new ToolStripMenuItem();
			this.optionsToolStripMenuItem = new ToolStripMenuItem();
			this.createGlobalBBackupToolStripMenuItem = new ToolStripMenuItem();
			this.restoreGlobalBBackupToolStripMenuItem = new ToolStripMenuItem();
			this.showAllCarPartsWIPToolStripMenuItem = new ToolStripMenuItem();
			this.createConfigFileWIPToolStripMenuItem = new ToolStripMenuItem();
			this.helpToolStripMenuItem = new ToolStripMenuItem();
			this.aboutToolStripMenuItem = new ToolStripMenuItem();
			this.openReadmeToolStripMenuItem = new ToolStripMenuItem();
			this.folderBrowserDialog1 = new FolderBrowserDialog();
			this.ListPresetsToAdd = new ListView();
			this.columnHeader1 = new ColumnHeader();
			this.columnHeader2 = new ColumnHeader();
			this.columnHeader3 = new ColumnHeader();
			this.columnHeader4 = new ColumnHeader();
			this.statusStrip1 = new StatusStrip();
			this.StatusLabel = new ToolStripStatusLabel();
			this.CompilePresetsOnly = new Button();
			this.CompilePresetsToGlobalB = new Button();
			this.GameIsFound = new Label();
			this.ShowOffset = new Label();
			this.menuStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			base.SuspendLayout();
			this.menuStrip1.Items.AddRange(new ToolStripItem[]
			{
				this.fileToolStripMenuItem,
				this.toolsToolStripMenuItem,
				this.optionsToolStripMenuItem,
				this.helpToolStripMenuItem
			});
			this.menuStrip1.Location = new Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new Size(624, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.openToolStripMenuItem,
				this.browseConfigFolderToolStripMenuItem,
				this.browsePresetsFolderToolStripMenuItem,
				this.browseGameFolderToolStripMenuItem,
				this.exitToolStripMenuItem
			});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new Size(37, 20);
			this.fileToolStripMenuItem.Text = "File";
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.ShortcutKeys = (Keys.O | Keys.Control);
			this.openToolStripMenuItem.Size = new Size(223, 22);
			this.openToolStripMenuItem.Text = "Open";
			this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
			this.browseConfigFolderToolStripMenuItem.Name = "browseConfigFolderToolStripMenuItem";
			this.browseConfigFolderToolStripMenuItem.ShortcutKeys = (Keys.C | Keys.Alt);
			this.browseConfigFolderToolStripMenuItem.Size = new Size(223, 22);
			this.browseConfigFolderToolStripMenuItem.Text = "Browse Config folder";
			this.browseConfigFolderToolStripMenuItem.Click += new EventHandler(this.browseConfigFolderToolStripMenuItem_Click);
			this.browsePresetsFolderToolStripMenuItem.Name = "browsePresetsFolderToolStripMenuItem";
			this.browsePresetsFolderToolStripMenuItem.ShortcutKeys = (Keys.P | Keys.Alt);
			this.browsePresetsFolderToolStripMenuItem.Size = new Size(223, 22);
			this.browsePresetsFolderToolStripMenuItem.Text = "Browse Presets folder";
			this.browsePresetsFolderToolStripMenuItem.Click += new EventHandler(this.browsePresetsFolderToolStripMenuItem_Click);
			this.browseGameFolderToolStripMenuItem.Name = "browseGameFolderToolStripMenuItem";
			this.browseGameFolderToolStripMenuItem.ShortcutKeys = (Keys.G | Keys.Alt);
			this.browseGameFolderToolStripMenuItem.Size = new Size(223, 22);
			this.browseGameFolderToolStripMenuItem.Text = "Browse Game folder";
			this.browseGameFolderToolStripMenuItem.Click += new EventHandler(this.browseGameFolderToolStripMenuItem_Click);
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.ShortcutKeys = (Keys.F4 | Keys.Alt);
			this.exitToolStripMenuItem.Size = new Size(223, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.refreshConfigViewToolStripMenuItem,
				this.unlockCompressedGlobalBToolStripMenuItem,
				this.exportsPresetsToolStripMenuItem,
				this.runTheGameToolStripMenuItem
			});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.ShortcutKeys = (Keys.R | Keys.Control);
			this.toolsToolStripMenuItem.Size = new Size(47, 20);
			this.toolsToolStripMenuItem.Text = "Tools";
			this.refreshConfigViewToolStripMenuItem.Name = "refreshConfigViewToolStripMenuItem";
			this.refreshConfigViewToolStripMenuItem.ShortcutKeys = (Keys.R | Keys.Control);
			this.refreshConfigViewToolStripMenuItem.Size = new Size(266, 22);
			this.refreshConfigViewToolStripMenuItem.Text = "Refresh Config View";
			this.refreshConfigViewToolStripMenuItem.Click += new EventHandler(this.refreshConfigViewToolStripMenuItem_Click);
			this.unlockCompressedGlobalBToolStripMenuItem.Name = "unlockCompressedGlobalBToolStripMenuItem";
			this.unlockCompressedGlobalBToolStripMenuItem.ShortcutKeys = (Keys.U | Keys.Control);
			this.unlockCompressedGlobalBToolStripMenuItem.Size = new Size(266, 22);
			this.unlockCompressedGlobalBToolStripMenuItem.Text = "Unlock Compressed GlobalB";
			this.unlockCompressedGlobalBToolStripMenuItem.Click += new EventHandler(this.unlockCompressedGlobalBToolStripMenuItem_Click);
			this.exportsPresetsToolStripMenuItem.Name = "exportsPresetsToolStripMenuItem";
			this.exportsPresetsToolStripMenuItem.ShortcutKeys = (Keys.E | Keys.Control);
			this.exportsPresetsToolStripMenuItem.Size = new Size(266, 22);
			this.exportsPresetsToolStripMenuItem.Text = "Export Presets";
			this.exportsPresetsToolStripMenuItem.Click += new EventHandler(this.exportsPresetsToolStripMenuItem_Click);
			this.runTheGameToolStripMenuItem.Name = "runTheGameToolStripMenuItem";
			this.runTheGameToolStripMenuItem.ShortcutKeys = (Keys.G | Keys.Control | Keys.Alt);
			this.runTheGameToolStripMenuItem.Size = new Size(266, 22);
			this.runTheGameToolStripMenuItem.Text = "Run the Game";
			this.runTheGameToolStripMenuItem.Click += new EventHandler(this.runTheGameToolStripMenuItem_Click);
			this.optionsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.createGlobalBBackupToolStripMenuItem,
				this.restoreGlobalBBackupToolStripMenuItem,
				this.showAllCarPartsWIPToolStripMenuItem,
				this.createConfigFileWIPToolStripMenuItem
			});
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			this.optionsToolStripMenuItem.Size = new Size(61, 20);
			this.optionsToolStripMenuItem.Text = "Options";
			this.createGlobalBBackupToolStripMenuItem.Name = "createGlobalBBackupToolStripMenuItem";
			this.createGlobalBBackupToolStripMenuItem.ShortcutKeys = (Keys.B | Keys.Control);
			this.createGlobalBBackupToolStripMenuItem.Size = new Size(240, 22);
			this.createGlobalBBackupToolStripMenuItem.Text = "Create GlobalB backup";
			this.createGlobalBBackupToolStripMenuItem.Click += new EventHandler(this.createGlobalBBackupToolStripMenuItem_Click);
			this.restoreGlobalBBackupToolStripMenuItem.Name = "restoreGlobalBBackupToolStripMenuItem";
			this.restoreGlobalBBackupToolStripMenuItem.ShortcutKeys = (Keys.T | Keys.Control);
			this.restoreGlobalBBackupToolStripMenuItem.Size = new Size(240, 22);
			this.restoreGlobalBBackupToolStripMenuItem.Text = "Restore GlobalB backup";
			this.restoreGlobalBBackupToolStripMenuItem.Click += new EventHandler(this.restoreGlobalBBackupToolStripMenuItem_Click);
			this.showAllCarPartsWIPToolStripMenuItem.Enabled = false;
			this.showAllCarPartsWIPToolStripMenuItem.Name = "showAllCarPartsWIPToolStripMenuItem";
			this.showAllCarPartsWIPToolStripMenuItem.Size = new Size(240, 22);
			this.showAllCarPartsWIPToolStripMenuItem.Text = "Show all car parts (WIP)";
			this.createConfigFileWIPToolStripMenuItem.Enabled = false;
			this.createConfigFileWIPToolStripMenuItem.Name = "createConfigFileWIPToolStripMenuItem";
			this.createConfigFileWIPToolStripMenuItem.Size = new Size(240, 22);
			this.createConfigFileWIPToolStripMenuItem.Text = "Create config file (WIP)";
			this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.aboutToolStripMenuItem,
				this.openReadmeToolStripMenuItem
			});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new Size(44, 20);
			this.helpToolStripMenuItem.Text = "Help";
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.ShortcutKeys = Keys.F1;
			this.aboutToolStripMenuItem.Size = new Size(168, 22);
			this.aboutToolStripMenuItem.Text = "About";
			this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
			this.openReadmeToolStripMenuItem.Name = "openReadmeToolStripMenuItem";
			this.openReadmeToolStripMenuItem.ShortcutKeys = Keys.F5;
			this.openReadmeToolStripMenuItem.Size = new Size(168, 22);
			this.openReadmeToolStripMenuItem.Text = "Open Readme";
			this.openReadmeToolStripMenuItem.Click += new EventHandler(this.openReadmeToolStripMenuItem_Click);
			this.folderBrowserDialog1.Description = "Select the main directory of the game you want to work on. Supported games are: NFS: Carbon, NFS: Most Wanted (2005).";
			this.folderBrowserDialog1.RootFolder = Environment.SpecialFolder.MyComputer;
			this.ListPresetsToAdd.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.ListPresetsToAdd.Columns.AddRange(new ColumnHeader[]
			{
				this.columnHeader1,
				this.columnHeader2,
				this.columnHeader3,
				this.columnHeader4
			});
			this.ListPresetsToAdd.FullRowSelect = true;
			this.ListPresetsToAdd.GridLines = true;
			this.ListPresetsToAdd.HideSelection = false;
			this.ListPresetsToAdd.Location = new Point(12, 27);
			this.ListPresetsToAdd.Name = "ListPresetsToAdd";
			this.ListPresetsToAdd.ShowItemToolTips = true;
			this.ListPresetsToAdd.Size = new Size(600, 240);
			this.ListPresetsToAdd.TabIndex = 7;
			this.ListPresetsToAdd.UseCompatibleStateImageBehavior = false;
			this.ListPresetsToAdd.View = View.Details;
			this.columnHeader1.Text = "Preset";
			this.columnHeader1.Width = 150;
			this.columnHeader2.Text = "Model";
			this.columnHeader2.Width = 150;
			this.columnHeader3.Text = "Frontend";
			this.columnHeader3.Width = 150;
			this.columnHeader4.Text = "Pvehicle";
			this.columnHeader4.Width = 150;
			this.statusStrip1.Items.AddRange(new ToolStripItem[]
			{
				this.StatusLabel
			});
			this.statusStrip1.Location = new Point(0, 309);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new Size(624, 22);
			this.statusStrip1.TabIndex = 8;
			this.statusStrip1.Text = "statusStrip1";
			this.StatusLabel.Name = "StatusLabel";
			this.StatusLabel.Size = new Size(609, 17);
			this.StatusLabel.Spring = true;
			this.StatusLabel.Text = "Ready.";
			this.StatusLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.CompilePresetsOnly.Location = new Point(487, 273);
			this.CompilePresetsOnly.Name = "CompilePresetsOnly";
			this.CompilePresetsOnly.Size = new Size(125, 27);
			this.CompilePresetsOnly.TabIndex = 9;
			this.CompilePresetsOnly.Text = "Compile only";
			this.CompilePresetsOnly.UseVisualStyleBackColor = true;
			this.CompilePresetsOnly.Click += new EventHandler(this.CompilePresetsOnly_Click);
			this.CompilePresetsToGlobalB.Location = new Point(356, 273);
			this.CompilePresetsToGlobalB.Name = "CompilePresetsToGlobalB";
			this.CompilePresetsToGlobalB.Size = new Size(125, 27);
			this.CompilePresetsToGlobalB.TabIndex = 10;
			this.CompilePresetsToGlobalB.Text = "Inject into GlobalB";
			this.CompilePresetsToGlobalB.UseVisualStyleBackColor = true;
			this.CompilePresetsToGlobalB.Click += new EventHandler(this.CompilePresetsToGlobalB_Click);
			this.GameIsFound.AutoSize = true;
			this.GameIsFound.Location = new Point(12, 282);
			this.GameIsFound.Name = "GameIsFound";
			this.GameIsFound.Size = new Size(111, 13);
			this.GameIsFound.TabIndex = 11;
			this.GameIsFound.Text = "Game is not detected.";
			this.ShowOffset.AutoSize = true;
			this.ShowOffset.Location = new Point(192, 282);
			this.ShowOffset.Name = "ShowOffset";
			this.ShowOffset.Size = new Size(73, 13);
			this.ShowOffset.TabIndex = 12;
			this.ShowOffset.Text = "Offset at: N/A";
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(624, 331);
			base.Controls.Add(this.ShowOffset);
			base.Controls.Add(this.GameIsFound);
			base.Controls.Add(this.CompilePresetsToGlobalB);
			base.Controls.Add(this.CompilePresetsOnly);
			base.Controls.Add(this.statusStrip1);
			base.Controls.Add(this.ListPresetsToAdd);
			base.Controls.Add(this.menuStrip1);
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.MainMenuStrip = this.menuStrip1;
			base.Name = "mainstart";
			this.Text = "NFS-PresetEd v1.0.2.446";
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// Opens the config folder that matches Module1.DetectedGame: 1 opens Config\NFSC, 2 opens
		/// Config\NFSMW, and any other value opens Config. The paths are relative, so they resolve
		/// against the current working directory.
		/// </summary>
		private void browseConfigFolderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			switch (Module1.DetectedGame)
			{
			// Case 1 breaks out of the switch to reach the Config\NFSC check below; the other
			// cases return inside the switch.
			case 1:
				break;
			case 2:
				if (Directory.Exists(Path.Combine("Config", "NFSMW")))
				{
					Process.Start("explorer", Path.Combine("Config", "NFSMW"));
					return;
				}
				MessageBox.Show("Could not open config folder.", "Failure");
				return;
			default:
				if (Directory.Exists("Config"))
				{
					Process.Start("explorer", "Config");
					return;
				}
				MessageBox.Show("Could not open config folder.", "Failure");
				return;
			}
			if (Directory.Exists(Path.Combine("Config", "NFSC")))
			{
				Process.Start("explorer", Path.Combine("Config", "NFSC"));
				return;
			}
			MessageBox.Show("Could not open config folder.", "Failure");
		}

		private void browsePresetsFolderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Uses the same game-to-folder mapping as the config browser, but under Presets: 1
			// opens Presets\NFSC, 2 opens Presets\NFSMW and any other value opens Presets.
			switch (Module1.DetectedGame)
			{
			case 1:
				break;
			case 2:
				if (Directory.Exists(Path.Combine("Presets", "NFSMW")))
				{
					Process.Start("explorer", Path.Combine("Presets", "NFSMW"));
					return;
				}
				MessageBox.Show("Could not open presets folder.", "Failure");
				return;
			default:
				if (Directory.Exists("Presets"))
				{
					Process.Start("explorer", "Presets");
					return;
				}
				MessageBox.Show("Could not open presets folder.", "Failure");
				return;
			}
			if (Directory.Exists(Path.Combine("Presets", "NFSC")))
			{
				Process.Start("explorer", Path.Combine("Presets", "NFSC"));
				return;
			}
			MessageBox.Show("Could not open presets folder.", "Failure");
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MessageBox.Show("NFS-PresetEd v1.0.2.446 by Jordan Vale.\nThis tool is for NFS:C and NFS:MW only.\n© 2019 Jordan Vale. No rights reserved.", "About");
		}

		private void openReadmeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The path is relative, so Readme.txt is looked up in the current working directory.
			if (File.Exists("Readme.txt"))
			{
				Process.Start("explorer", "Readme.txt");
				return;
			}
			MessageBox.Show("Readme.txt was not found.", "Failure");
		}

		/// <summary>
		/// NFSC.exe in the chosen folder means NFS: Carbon, speed.exe NFS: Most Wanted.
		/// </summary>
		private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Cancelling the dialog leaves the detected game, the labels and the list unchanged.
			if (this.folderBrowserDialog1.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			switch (Module1.DetectGame(this.folderBrowserDialog1.SelectedPath))
			{
			case 1:
				this.GameIsFound.Text = "Game is detected: NFS: Carbon";
				break;
			case 2:
				this.GameIsFound.Text = "Game is detected: NFS: Most Wanted";
				break;
			default:
				this.GameIsFound.Text = "Game is not detected.";
				MessageBox.Show("Could not detect the game.", "Failure");
				break;
			}
			// These run even when detection fails, so the offset label and the preset list are
			// reset to match the new state; the refresh clears the list and stops with a status
			// message when DetectedGame is 0.
			this.UpdateOffset();
			this.refreshConfigViewToolStripMenuItem_Click(sender, e);
		}

		private void browseGameFolderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Module1.DetectedGame != 0 && Directory.Exists(Module1.GameFolder))
			{
				// The folder is wrapped in quotes so that a path with spaces reaches explorer as
				// one argument.
				Process.Start("explorer", "\"" + Module1.GameFolder + "\"");
				return;
			}
			MessageBox.Show("Could not open game folder.", "Failure");
		}

		private void runTheGameToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string executable = Module1.GameExecutable();
			// A null executable means there is nothing to start, so the handler stops here.
			if (executable == null)
			{
				MessageBox.Show("Could not run the game.", "Failure");
				return;
			}
			ProcessStartInfo startInfo = new ProcessStartInfo(executable);
			// Starting in the game folder lets the game find its files by relative path; with
			// UseShellExecute false, the executable is launched directly rather than through the
			// shell.
			startInfo.WorkingDirectory = Module1.GameFolder;
			startInfo.UseShellExecute = false;
			Process.Start(startInfo);
		}

		private void refreshConfigViewToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The list is cleared before the game check, so rows from an earlier folder disappear
			// even when no game is detected.
			this.ListPresetsToAdd.Items.Clear();
			if (Module1.DetectedGame == 0)
			{
				this.StatusLabel.Text = "Game is not detected.";
				return;
			}
			this.RunJob(delegate
			{
				// ReadConfigs runs before any row is added, so if it throws a caught exception the
				// list stays empty. Each string array fills the Preset, Model, Frontend and
				// Pvehicle columns in order; for example, four strings give one full row.
				List<string[]> configs = Module1.ReadConfigs();
				foreach (string[] config in configs)
				{
					this.ListPresetsToAdd.Items.Add(new ListViewItem(config));
				}
				return "Found " + configs.Count + " preset configs.";
			});
		}

		private void unlockCompressedGlobalBToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// UpdateOffset runs whether or not the job succeeded, because RunJob does not report
			// failure back to this handler.
			this.RunJob(Module1.UnlockGlobalB);
			this.UpdateOffset();
		}

		private void exportsPresetsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.RunJob(Module1.ExportPresets);
		}

		private void createGlobalBBackupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.RunJob(Module1.BackupGlobalB);
		}

		private void restoreGlobalBBackupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.RunJob(Module1.RestoreGlobalB);
			this.UpdateOffset();
		}

		private void CompilePresetsOnly_Click(object sender, EventArgs e)
		{
			this.RunJob(Module1.CompilePresetsOnly);
		}

		private void CompilePresetsToGlobalB_Click(object sender, EventArgs e)
		{
			this.RunJob(Module1.InjectPresets);
			this.UpdateOffset();
		}

		/// <summary>
		/// Runs a job of the detected game and shows what it returns in StatusLabel; without a
		/// game, or where the job fails, a MessageBox says why and nothing is written.
		/// </summary>
		private void RunJob(Func<string> job)
		{
			if (Module1.DetectedGame == 0)
			{
				MessageBox.Show("Game is not detected.", "Failure");
				return;
			}
			try
			{
				// The label is assigned only after job returns, so on a caught exception it keeps
				// its previous text. Any other exception type is not caught and propagates out of
				// the click handler.
				this.StatusLabel.Text = job();
			}
			catch (Exception exception) when (exception is IOException || exception is InvalidDataException || exception is UnauthorizedAccessException)
			{
				MessageBox.Show(exception.Message, "Failure");
			}
		}

		private void UpdateOffset()
		{
			int offset = Module1.PresetChunkOffset();
			// A negative offset means no preset chunk was found. Otherwise the value is shown in
			// hex; for example, 4096 becomes "Offset at: 0x1000".
			this.ShowOffset.Text = offset < 0 ? "Offset at: N/A" : "Offset at: 0x" + offset.ToString("X");
		}

		private IContainer components;

		private MenuStrip menuStrip1;

		private ToolStripMenuItem fileToolStripMenuItem;

		private ToolStripMenuItem openToolStripMenuItem;

		private ToolStripMenuItem browseConfigFolderToolStripMenuItem;

		private ToolStripMenuItem browsePresetsFolderToolStripMenuItem;

		private ToolStripMenuItem browseGameFolderToolStripMenuItem;

		private ToolStripMenuItem exitToolStripMenuItem;

		private ToolStripMenuItem toolsToolStripMenuItem;

		private ToolStripMenuItem refreshConfigViewToolStripMenuItem;

		private ToolStripMenuItem unlockCompressedGlobalBToolStripMenuItem;

		private ToolStripMenuItem exportsPresetsToolStripMenuItem;

		private ToolStripMenuItem runTheGameToolStripMenuItem;

		private ToolStripMenuItem optionsToolStripMenuItem;

		private ToolStripMenuItem createGlobalBBackupToolStripMenuItem;

		private ToolStripMenuItem restoreGlobalBBackupToolStripMenuItem;

		private ToolStripMenuItem showAllCarPartsWIPToolStripMenuItem;

		private ToolStripMenuItem createConfigFileWIPToolStripMenuItem;

		private ToolStripMenuItem helpToolStripMenuItem;

		private ToolStripMenuItem aboutToolStripMenuItem;

		private ToolStripMenuItem openReadmeToolStripMenuItem;

		private FolderBrowserDialog folderBrowserDialog1;

		private ListView ListPresetsToAdd;

		private ColumnHeader columnHeader1;

		private ColumnHeader columnHeader2;

		private ColumnHeader columnHeader3;

		private ColumnHeader columnHeader4;

		private StatusStrip statusStrip1;

		private ToolStripStatusLabel StatusLabel;

		private Button CompilePresetsOnly;

		private Button CompilePresetsToGlobalB;

		private Label GameIsFound;

		private Label ShowOffset;
	}
}
