/*
 * Plays several media files at once, keeping one MediaPlayer per PlayID handle in a dictionary.
 * Play resolves the full path, registers the player, hooks MediaEnded either to rewind and replay
 * or to stop and drop the entry, and then opens and starts the file. Stop, StopAll and Dispose
 * close players and remove their entries. Find returns the handles whose stored path and looping
 * flag match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using Lorletor.Utils;

namespace Lorletor.WPF.Audio
{
	public class MultiMediaPlayer : IDisposable
	{
		/// <summary>
		/// Keys are compared by PlayID instance, since PlayID shows no Equals override, so two Play
		/// calls for the same file get separate entries.
		/// </summary>
		private Dictionary<PlayID, MediaPlayer> mPlayers = new Dictionary<PlayID, MediaPlayer>();

		public MultiMediaPlayer()
		{
		}
		public void Dispose()
		{
			StopAll();
		}

		public void Stop(PlayID id)
		{
			if (!mPlayers.TryGetValue(id, out MediaPlayer player))
			{
				return;
			}
			xStopRemove(player, id);
		}
		public void StopAll()
		{
			// The keys are copied first because Stop removes entries, and removing from the live
			// key collection while enumerating it would throw.
			foreach (var id in mPlayers.Keys.ToArray())
			{
				Stop(id);
			}
		}
		public PlayID Play(string path, bool loop)
		{			
			path = System.IO.Path.GetFullPath(path);
			MediaPlayer player = null;
			PlayID id = null;
			try
			{								
				player = new MediaPlayer();
				id = new PlayID() { FullPath = path, EnableLooping = loop };
				// The player is registered before Open, so if Open or Play throws, the catch block
				// can find the entry by player and remove it.
				mPlayers[id] = player;				
				if (loop)
				{
					player.MediaEnded += new EventHandler(player_LoopMediaEnded);
				}
				else
				{
					player.MediaEnded += new EventHandler(player_KillMediaEnded);
				}				
				player.Open(path.sToLocalFile());
				player.Play();
			}
			catch
			{
				if (player != null)
				{
					xStopRemove(player);
				}
				throw;
			}
			return id;
		}
		public IEnumerable<PlayID> Find(string path, bool? looping)
		{
			path = System.IO.Path.GetFullPath(path);
			return mPlayers.Keys.Where(r =>
				r.FullPath.EqualsI(path) && (looping == null || looping.Value == r.EnableLooping));
		}

		private void player_LoopMediaEnded(object sender, EventArgs e)
		{
			var player = sender as MediaPlayer;
			if (player != null)
			{
				player.Position = TimeSpan.Zero;
				player.Play();
			}
		}
		private void player_KillMediaEnded(object sender, EventArgs e)
		{
			var player = sender as MediaPlayer;
			if (player != null)
			{
				xStopRemove(player);
			}
		}
		private void xStopRemove(MediaPlayer player)
		{
			xStopRemove(player, null);
		}
		private void xStopRemove(MediaPlayer player, PlayID id)
		{
			player.Stop();
			player.Close();
			if (id == null)
			{
				id = mPlayers.Where(r => r.Value == player).Select(r => r.Key).FirstOrDefault();
			}
			if (id != null)
			{
				mPlayers.Remove(id);
			}
		}

		public class PlayID
		{
			public string FullPath { get; set; }
			public bool EnableLooping { get; set; }
		}
	}
}
