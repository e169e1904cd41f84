/*
 * Routes system-wide hotkeys to handler objects. Register groups handlers by hotkey into Entry
 * objects kept in an observable collection. When native handling is on, each add or removal of an
 * Entry calls RegisterHotKey or UnregisterHotKey against a hidden window's handle, using the
 * Entry's id. Incoming WM_HOTKEY messages are caught in the dispatcher thread's message
 * preprocessing, and each matching entry runs every handler it holds. A single lock guards the
 * entry collection across Register, Unregister and the lookup on key press.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;

using MelmeTor.Logging;
using MelmeTor.Patterns;


namespace MelmeTor.Os
{
	public class ShortcutRegistry : Singleton<ShortcutRegistry>
	{
		public ShortcutRegistry() :
			this(true)
		{

		}
		/// <summary>
		/// With false, no hidden window, message hook or change subscription is set up, so entries
		/// are only tracked in memory and no system hotkey is ever registered.
		/// </summary>
		public ShortcutRegistry(bool registerNativeHandlers)
		{
			if (registerNativeHandlers)
			{ 
				RegisterNativeHandlers();
				// Subscribed only after the window exists, because OnHandlersChanged needs
				// HiddenWindowHandle.Handle to register or release hotkeys.
				_handlers.CollectionChanged += OnHandlersChanged;
			}
		}
		public void Register(IShortcutHandler handler)
		{
			lock (_lock)
			{
				var entry = Handlers.FirstOrDefault(_ => _.Hotkey == handler.Hotkey);
				if (entry == null)
				{
					// Ids start at 2048, and each new entry gets the current highest id plus one.
					// With 2048 and 2049 present the next is 2050, but if 2049 was removed first,
					// 2049 is issued again.
					entry = new Entry(Handlers.Any() ? Handlers.Max(_ => _.Id) + 1 : 2048, handler.Hotkey);
					// Adding raises CollectionChanged, which registers the hotkey natively while
					// the lock is still held.
					_handlers.Add(entry);
				}
				entry.Add(handler);
			}
		}
		public void Unregister(IShortcutHandler handler)
		{
			lock (_lock)
			{
				var entry = Handlers.FirstOrDefault(_ => _.Hotkey == handler.Hotkey);
				if (entry == null)
				{
					return;
				}
				entry.Remove(handler);

				// An unknown hotkey is ignored, and an entry is dropped, releasing its native
				// hotkey, only once its last handler is gone.
				if (!entry.Entries.Any())
				{
					_handlers.Remove(entry);
				}
			}
		}

		private ObservableCollection<Entry> _handlers = new ObservableCollection<Entry>();

		private object _lock = new object();

		#region Native
		private const int WM_HOTKEY = 0x0312;

		private static uint ConvertToNativeModifiers(Modifiers modifier)
		{
			uint nativeModifiers = 0;

			if ((modifier & Modifiers.Alt) != 0)
			{
				nativeModifiers |= 0x0001;
			}
			if ((modifier & Modifiers.Control) != 0)
			{
				nativeModifiers |= 0x0002;
			}
			if ((modifier & Modifiers.Shift) != 0)
			{
				nativeModifiers |= 0x0004;
			}
			if ((modifier & Modifiers.Win) != 0)
			{
				nativeModifiers |= 0x0008;
			}

			return nativeModifiers;
		}
		private void RegisterNativeHandlers()
		{
			HiddenWindow = new Window
			{
				AllowsTransparency = true,
				Background = Brushes.Transparent,
				WindowStyle = WindowStyle.None,
				Top = 0,
				Left = 0,
				Width = 1,
				Height = 1,
				ShowInTaskbar = false
			};

			//Creates the Windows form.
			//It actaullay only HAV to hande the properties used here,
			//like hwnd
			HiddenWindow.Show();
			// Showing the window creates its native handle, which the interop helper then exposes;
			// hiding it right after keeps the window out of sight while the handle stays valid for
			// hotkey registration.
			HiddenWindowHandle = new WindowInteropHelper(HiddenWindow);
			HiddenWindow.Hide();

			// WM_HOTKEY is posted to the thread's queue, so it is picked up here in dispatcher
			// preprocessing rather than in a window procedure.
			ComponentDispatcher.ThreadPreprocessMessage += PreviewMessageReceived;
		}

		private void OnHandlersChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
			{
				foreach (var entry in e.OldItems.Cast<Entry>())
				{
					UnregisterHotKey(HiddenWindowHandle.Handle, entry.Id);
				}
			}
			if (e.NewItems != null)
			{
				foreach (var entry in e.NewItems.Cast<Entry>())
				{
					RegisterHotKey(HiddenWindowHandle.Handle, entry.Id, ConvertToNativeModifiers(entry.Hotkey.Modifiers), (uint)entry.Hotkey.Key);
				}
			}
		}

		private void PreviewMessageReceived(ref MSG msg, ref Boolean handled)
		{
			if (msg.message == WM_HOTKEY)
			{
				// Register never issues ids below 2048, so such messages are left alone.
				if (msg.wParam.ToInt32() >= 2048)
				{
					OnHotKeyPressed(msg.wParam.ToInt32());
				}
			}
		}

		private void OnHotKeyPressed(Int32 id)
		{
			Logger.Debug("Hotkey pressed " + id);
			Entry[] entries = null;
			// Matches are copied under the lock and run outside it, so a handler that registers or
			// unregisters does not change the sequence being iterated.
			lock (_lock)
			{
				entries = Handlers.Where(_ => _.Id == id).ToArray();
			}

			foreach (var h in entries)
			{
				// Each entry's failure is logged so later entries still run; within one entry, a
				// throwing handler stops that entry's remaining handlers.
				try
				{ 
					h.Execute();
				}
				catch (Exception ex)
				{
					Logger.LogException(ex);
				}
			}

		}

		public IEnumerable<Entry> Handlers
		{
			get
			{
				return _handlers;
			}
		}

		#endregion

		public class Entry : IShortcutHandler
		{
			private List<IShortcutHandler> _entries = new List<IShortcutHandler>();

			public Entry(int id, Hotkey hotkey)
			{
				Id = id;
				Hotkey = hotkey;
			}

			public int Id
			{ get; private set; }

			public void Add(IShortcutHandler entry)
			{
				_entries.Add(entry);
			}

			public void Remove(IShortcutHandler entry)
			{
				_entries.Remove(entry);
			}

			public IEnumerable<IShortcutHandler> Entries
			{
				get
				{
					return _entries;
				}
			}

			public Hotkey Hotkey
			{ get; private set; }

			public void Execute()
			{
				// Iterates a copy, so handlers can be removed from this entry while it executes.
				foreach(var e in _entries.ToArray())
				{
					e.Execute();
				}
			}

			public override string ToString()
			{
				return Hotkey.ToString();
			}
		}


		#region Native Imports
		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool UnregisterHotKey(IntPtr hWnd, int id);


		#endregion

		#region Property-Fields

		private Window HiddenWindow
		{ get; set; }
		private WindowInteropHelper HiddenWindowHandle
		{ get; set; }
		#endregion
	}
}
