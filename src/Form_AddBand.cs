/*
 * Shows a dialog with the given θ and ρ, each formatted to four decimal places.
 */
using System.Windows.Forms;

namespace EBSD
{
    // 目視で追加するバンドの確認ダイアログ
    public partial class Form_AddBand : Form
    {
        public Form_AddBand(double theta, double rho)
        {
            InitializeComponent();

            label_θ.Text = $"θ = {theta:F4}";
            label_ρ.Text = $"ρ = {rho:F4}";
        }
    }
}
