using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Lorletor.Utils.Properties;

namespace Lorletor.Utils {
	/// <summary>
	/// Rudimentary certificate store.
	/// Keeps track of X.509 certificates and allows user to add, remove, check existance etc..
	/// </summary>
    public class CertificateStore : IThreadSafe {
		/// <summary>
		/// Certificate file extension.
		/// </summary>
		public const string EXTENSION = ".crt";
		/// <summary>
		/// Stored certificate entry.
		/// </summary>
		public class Entry {
			/// <summary>
			/// Filename that cert structure resides under.
			/// </summary>
			public string	Filename	{ get; set; }
			/// <summary>
			/// X.509 Certificate object.
			/// </summary>
			public X509Certificate Cert {
				get;
				set; }
		}
		/// <summary>
		/// Directory that the certificates reside within.
		/// </summary>
		public string	StoragePath {
			get {
				// The store locks on itself, so outside code locking the same instance shares this
				// lock.
				lock (this) {
					return mStoragePath;
				}
			}
		}
		/// <summary>
		/// Indicates if store has been opened.
		/// </summary>
		public bool IsOpen {
			get {
				lock (this) {
					return mIsOpen;
				}
			}
		}


		private string	mStoragePath;
		private bool	mIsOpen;
		List<Entry>		mCerts	= new List<Entry>();


		/// <summary>
		/// Constructs the object.
		/// </summary>
		public CertificateStore() {
			mStoragePath	= string.Empty;
			mIsOpen			= false;
		}
		/// <summary>
		/// Opens the store and loads all certificates from the disk.
		/// </summary>
		/// <param name="path">Directory to look for and store certificates in.</param>
		public void Open(string path) {
			lock (this) {
				// Reopening always drops the certificates already loaded, even when the path is
				// the same.
				xClose();
				try {
					mStoragePath = path;
					// A null or empty path skips directory creation, and files are then looked up
					// relative to the working directory.
					if (!string.IsNullOrEmpty(StoragePath)) {
						Directory.CreateDirectory(StoragePath);
					}
					DirectoryInfo d = new DirectoryInfo(string.IsNullOrEmpty(StoragePath) ? Directory.GetCurrentDirectory() : StoragePath);
					foreach (FileInfo f in d.GetFiles("*" + EXTENSION)) {
						// A file that cannot be read as a certificate is skipped, so one bad file
						// does not stop the others from loading.
						try {
							X509Certificate cert = X509Certificate.CreateFromCertFile(f.FullName);
							xAdd(cert, f.Name);
						} catch {
						}
					}
					mIsOpen = true;
				} catch {
					// On failure the store is left closed and empty before the exception is
					// rethrown.
					Close();
					throw;
				}
			}
		}
		/// <summary>
		/// Closes the store.
		/// </summary>
		public void Close() {
			lock (this) {
				xClose();
			}
		}
		/// <summary>
		/// Adds and saves a certificate in the store.
		/// </summary>
		/// <param name="cert">Certificate to add.</param>
		public void Add(X509Certificate cert) {
			lock (this) {
				if (!IsOpen) {
					throw new Exception(Resources.CertsNotOpen);
				}
				// A new GUID name keeps two certificates from sharing a file name.
				string filename = Guid.NewGuid().ToString() + EXTENSION;
				// The entry is added before the save; if the save fails it is taken out again and
				// the error is passed on to the caller.
				xAdd(cert, filename);
				try {
					Certificates.sSaveCert(xGetFullPath(filename), cert);
				} catch {
					mCerts.RemoveAt(mCerts.Count - 1);
					throw;
				}
			}
		}
		/// <summary>
		/// Checks if certificates is currently in the store.
		/// </summary>
		/// <param name="cert">Certificate to check for.</param>
		/// <returns>True if certificate is in the store, false if it's not.</returns>
		public bool Exists(X509Certificate cert) {
			lock (this) {
				if (!IsOpen) {
					throw new Exception(Resources.CertsNotOpen);
				}
				// Matching uses X509Certificate.Equals, which compares issuer and serial number,
				// not the file name.
				return mCerts.Any(r => r.Cert.Equals(cert));
			}
		}
		/// <summary>
		/// Removes a certificate from the store if it exists and deletes the file.
		/// </summary>
		/// <param name="cert">Certificate to remove from the store.</param>
		public void Remove(X509Certificate cert) {
			lock (this) {
				if (!IsOpen) {
					throw new Exception(Resources.CertsNotOpen);
				}
				Entry ent = mCerts.FirstOrDefault(r => r.Cert.Equals(cert));
				if (ent != null) {
					mCerts.Remove(ent);
					// The entry is removed before the file is deleted, so if the delete throws,
					// the file is loaded again on the next Open.
					File.Delete(xGetFullPath(ent.Filename));
				}
			}
		}
		/// <summary>
		/// Callers already hold the lock, and lock re-entry on the same thread lets StoragePath be
		/// read here.
		/// </summary>
		private string xGetFullPath(string filename) {
			if (string.IsNullOrEmpty(StoragePath)) {
				return filename;
			} else {
				return Path.Combine(StoragePath, filename);
			}
		}
		private void xAdd(X509Certificate cert, string filename) {
			Entry ent = new Entry {
				Cert		= cert,
				Filename	= filename
			};
			mCerts.Add(ent);
		}
		private void xClose() {
			mStoragePath = string.Empty;
			mIsOpen = false;
			mCerts.Clear();
		}
	}
}
