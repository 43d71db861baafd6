/*
 * Shows a certificate presented by a remote host so the user can accept or reject it. The view
 * binds to this control, which exposes the host name, issued-to name, expiry and serial number.
 * Each button records the choice in Accepted and then reports it to the optional Host.
 */
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using Lorletor.Utils;
using JetBrains.Annotations;

namespace Lorletor.WPF.Security
{
	public partial class UCAcceptCertificate : UserControl, ISupportHosting
	{
		[NotNull]
		private readonly X509Certificate mCert;
		[NotNull]
		private readonly string mHost;
		[NotNull]
		private readonly CertificateStore mStore;

		public string RemoteHost => mHost;
		public string CommonName => mCert.GetIssuedTo();
		public string Expires => mCert.GetExpirationDateString();
		public string SerialNumber => mCert.GetSerialNumberString();
		public bool Accepted { get; private set; }

		[CanBeNull]
		public ISupportHosted Host { get; set; }

		public UCAcceptCertificate([NotNull] CertificateStore store, [NotNull] string host, [NotNull] X509Certificate certificate)
		{
			this.mCert = certificate;
			this.mHost = host;
			this.mStore = store;
			this.InitializeComponent();
			this.DataContext = this;
		}

		private void btReject_Click(object sender, RoutedEventArgs e)
		{
			Accepted = false;
			Host?.ClickCancel();
		}

		/// <summary>
		/// Accepting adds the certificate to the store passed in before notifying the host, so the
		/// store already holds it when the host reacts.
		/// </summary>
		private void btAccept_Click(object sender, RoutedEventArgs e)
		{
			Accepted = true;
			mStore.Add(mCert);
			Host?.ClickOK();
		}
	}
}
