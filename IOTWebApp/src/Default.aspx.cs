/*
 * Login page. On first load it clears the session and, if both remember-me cookies exist, fills
 * the username and password fields from their AES-encrypted values. Submitting authenticates
 * through UsuarioBL, copies the user into a new SessionSky stored under "SessionSky", renews or
 * expires the cookies, issues a forms-authentication ticket and sends the browser to Home.aspx.
 * Encrypt and Decrypt derive the same key and IV, so cookie values round-trip between requests.
 */
using IOTControl;
using System;
using Entidades;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;
using System.Web.UI;

namespace IOTWebApp
{
    public partial class Default : Page
    {
        /// <summary>
        /// Passphrase fed to key derivation in Encrypt and Decrypt. Cookies written under a
        /// different value normally fail the padding check and take the CryptographicException
        /// branch in Page_Load.
        /// </summary>
        private String EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
        protected void Page_Load(object sender, EventArgs e)
        {
            LabelFecha.Text = DateTime.Now.ToString("dd/MM/yyyy H:mm:ss");
            if (!Page.IsPostBack)
            {
                // Each fresh visit to the login page drops whatever session state the user had.
                Session.Clear();
                if (Request.Cookies["SkyUsuario"] != null && Request.Cookies["SkyClaveUsuario"] != null)
                {
                    try
                    {
                        TextBoxUsuario.Text = Decrypt(Request.Cookies["SkyUsuario"].Value);
                        TextBoxContrasena.Attributes["value"] = Decrypt(Request.Cookies["SkyClaveUsuario"].Value);
                        CheckBoxRecordarme.Checked = true;
                        LinkButtonIngresar.Focus();
                    }
                    catch (FormatException)
                    {
                        // Reached when the cookie text is not valid Base64; the fields are left
                        // unfilled.
                        TextBoxUsuario.Focus();
                    }
                    catch (CryptographicException)
                    {
                        // Reached when a wrong key or damaged ciphertext fails the padding check.
                        TextBoxUsuario.Focus();
                    }
                }
                else
                {
                    TextBoxUsuario.Focus();
                }
            }
        }
        protected void LinkButtonIngresar_Click(object sender, EventArgs e)
        {
            try
            {
                SessionSky vlSessionSky = new SessionSky();
                Usuario vlUsuarioAutenticado = new UsuarioBL().AutenticarUsuario(TextBoxUsuario.Text, TextBoxContrasena.Text);
                // AutenticarUsuario reports a failed login as IdUsuario -1.
                if (!vlUsuarioAutenticado.IdUsuario.Equals(-1))
                {
                    EstacionBL estacionBL = new EstacionBL();
                    // Users with role CLIC get no station list; every other role gets the stations
                    // assigned to that user.
                    if (vlUsuarioAutenticado.IdRolUsuario != "CLIC")
                    {
                        System.Collections.Generic.List<Estacion> vlEstacionUsuario = estacionBL.TraerEstacionesUsuario(vlUsuarioAutenticado.IdUsuario);
                        vlSessionSky.ListEstaciones = vlEstacionUsuario;
                    }
                    vlSessionSky.UsuarioRegistrado.IdUsuario = vlUsuarioAutenticado.IdUsuario;
                    vlSessionSky.UsuarioRegistrado.Nombre = vlUsuarioAutenticado.Nombre;
                    vlSessionSky.UsuarioRegistrado.Apellido = vlUsuarioAutenticado.Apellido;
                    vlSessionSky.UsuarioRegistrado.usuario = vlUsuarioAutenticado.usuario;
                    vlSessionSky.UsuarioRegistrado.Clave = vlUsuarioAutenticado.Clave;
                    vlSessionSky.UsuarioRegistrado.IdPropietarioEDS = vlUsuarioAutenticado.IdPropietarioEDS;
                    vlSessionSky.UsuarioRegistrado.IdRolUsuario = vlUsuarioAutenticado.IdRolUsuario;
                    vlSessionSky.UsuarioRegistrado.IdRolEstacion = vlUsuarioAutenticado.IdRolEstacion;
                    Session["SessionSky"] = vlSessionSky;
                    if (CheckBoxRecordarme.Checked)
                    {
                        // A remembered login keeps both cookies for 30 days. Otherwise the expiry
                        // date in the past makes the browser delete them.
                        Response.Cookies["SkyUsuario"].Expires = DateTime.Now.AddDays(30);
                        Response.Cookies["SkyClaveUsuario"].Expires = DateTime.Now.AddDays(30);
                    }
                    else
                    {
                        Response.Cookies["SkyUsuario"].Expires = DateTime.Now.AddDays(-1);
                        Response.Cookies["SkyClaveUsuario"].Expires = DateTime.Now.AddDays(-1);
                    }
                    Response.Cookies["SkyUsuario"].Value = Encrypt(TextBoxUsuario.Text.Trim());
                    // The password cookie is written from String.Empty, not from the typed
                    // password.
                    Response.Cookies["SkyClaveUsuario"].Value = Encrypt(String.Empty);
                    // Issues a non-persistent forms-authentication ticket for the user id. The
                    // redirect with false and CompleteRequest then finish the request without a
                    // ThreadAbortException.
                    FormsAuthentication.RedirectFromLoginPage(vlUsuarioAutenticado.IdUsuario.ToString(), false);
                    Response.Redirect("Home.aspx", false);
                    Context.ApplicationInstance.CompleteRequest();
                }
                else
                {
                    LabelMensaje.Visible = true;
                    LabelMensaje.Text = "Usuario y/ o contraseña incorrectos.";
                    Session.Remove("SessionUsuario");
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.Visible = true;
                LabelMensaje.Text = "Ocurrió un error: " + ex.Message;
                Session.Remove("SessionUsuario");
            }
        }
        /// <summary>
        /// Encodes the text as UTF-16 and encrypts it with AES. The first 32 bytes of one PBKDF2
        /// stream over EncryptionKey and a fixed salt become the key, and the next 16 become the
        /// IV. The result is returned as Base64. With the default CBC mode and PKCS7 padding, "abc"
        /// gives 6 bytes, padded to one 16-byte block, which is 24 Base64 characters.
        /// </summary>
        public String Encrypt(String clearText)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(clearText);
            using (Aes encryptor = Aes.Create())
            {
                Rfc2898DeriveBytes derivation = new Rfc2898DeriveBytes(EncryptionKey, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
                encryptor.Key = derivation.GetBytes(32);
                encryptor.IV = derivation.GetBytes(16);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(bytes, 0, bytes.Length);
                        // Closing flushes the final padded block into the memory stream; reading
                        // ms before this point would miss that block.
                        cs.Close();
                    }
                    clearText = Convert.ToBase64String(ms.ToArray());
                }
            }
            return clearText;
        }
        /// <summary>
        /// Inverse of Encrypt, so it must draw key and IV in the same order from the same
        /// passphrase and salt. Invalid Base64 throws FormatException, and a wrong key or damaged
        /// data usually throws CryptographicException on close; these are the two cases Page_Load
        /// handles.
        /// </summary>
        public String Decrypt(String cipherText)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            using (Aes encryptor = Aes.Create())
            {
                Rfc2898DeriveBytes derivation = new Rfc2898DeriveBytes(EncryptionKey, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
                encryptor.Key = derivation.GetBytes(32);
                encryptor.IV = derivation.GetBytes(16);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(cipherBytes, 0, cipherBytes.Length);
                        cs.Close();
                    }
                    cipherText = Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            return cipherText;
        }
    }
}
