/*
 * Shows the station's logged card transactions in a pageable grid and lets the user request
 * annulment of one of them. A token kept in session and copied into view state at each render
 * guards the annul command. The row command acts only when the token posted in view state matches
 * the session token, and then it replaces the session token. As a result, a re-post of an earlier
 * page that carries an older token is ignored.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    
    public class ListarTransacciones : System.Web.UI.Page
    {
        SessionSky sessionSky;        
        protected GridView GridViewTransacciones;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!Page.IsPostBack)
            {
                Session["SessionSky"] = sessionSky;
                // A URL-encoded timestamp token. OnPreRender copies it into view state so the next
                // postback carries it back for comparison.
                Session["update"] = Server.UrlEncode(System.DateTime.Now.ToString());
                TraerTransacciones(sessionSky.IdEstacion);
              
            }
        }
        protected override void OnPreRender(EventArgs e)
        {
            this.ViewState["update"] = Session["update"];
        }

        protected void GridViewTransacciones_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewTransacciones.PageIndex = e.NewPageIndex;
            TraerTransacciones(sessionSky.IdEstacion);
        }


        

        /// <summary>
        /// Relabels and styles the row's btnSelect button by the status text it was bound with.
        /// Approved rows stay clickable, while in-process and annulled rows are disabled.
        /// </summary>
        protected void OnRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Button myButtonControl = e.Row.FindControl("btnSelect") as Button;

                if(myButtonControl.Text == "APROBADA")
                {
                    myButtonControl.Text = "APROBADA";
                    myButtonControl.Enabled = true;
                    myButtonControl.CssClass = "btn btn-success";
                }

                if (myButtonControl.Text == "PROCESO")
                {
                    // The new label no longer matches the later ANULADA check, so only one branch
                    // applies to each row.
                    myButtonControl.Text = "EN PROCESO DE ANULACIÓN";
                    myButtonControl.Enabled = false;
                    myButtonControl.CssClass = "btn btn-warning";
                }

                if (myButtonControl.Text == "ANULADA")
                {
                    myButtonControl.Text = "ANULADA";
                    myButtonControl.Enabled = false;
                    myButtonControl.CssClass = "btn btn-danger";
                }



            }
        }

        protected void GridViewTransacciones_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            LogTransaccionCredibancoBL logTransaccionCredibancoBL = new LogTransaccionCredibancoBL();
            if (e.CommandName.Equals("cambiarEstado"))
            {
                
                // Compares the token posted back in view state with the current session token. A
                // mismatch skips the annulment, but the grid is still refreshed below.
                if (Session["update"].ToString() == this.ViewState["update"].ToString())
                {
                    
                    string DatosTraidos = e.CommandArgument.ToString();

                    logTransaccionCredibancoBL.anularLogTransacciones(sessionSky.IdEstacion, DatosTraidos);


                }
                // A new token after each command makes the token posted with this request stale
                // for any later re-post.
                Session["update"] = Server.UrlEncode(System.DateTime.Now.ToString());
                TraerTransacciones(sessionSky.IdEstacion);

            }
        }


        protected void TraerTransacciones(int pIdEstacion)
        {
            LogTransaccionCredibancoBL logTransaccionCredibancoBL = new LogTransaccionCredibancoBL();
            List<LogTransaccionCredibancoModelGV> logTransaccionCredibancoModelGVs = logTransaccionCredibancoBL.traerTransacciones(pIdEstacion);
            GridViewTransacciones.DataSource = logTransaccionCredibancoModelGVs;
            GridViewTransacciones.DataBind();
        }
    }
}
