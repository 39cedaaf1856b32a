/*
 * Contract for stored app preferences: mock and biometric switches, a per-CPF flag for the edit
 * message, the FCM push token and last push user, and an async storage-permission check.
 */
using System.Threading.Tasks;

namespace eSocialEmpregador.DadosLocais
{
    public interface IDadosSettings
    {
        bool IsMockLigado();
        void SalvarMockLigado(bool mockLigado);
        bool IsBiometriaLigada(); 
        void SalvarUsarBiometria(bool biometriaLigada);
        bool ExibirMsgEdicao(string cpf);
        void SalvarExibirMsgEdicao(bool exibirMsgEdicaoRubricas, string cpf);
        Task<bool> CheckPermissionArmazenamento();
        string ObterTokenPushFCM();
        void SalvarTokenPushFCM(string tokenPush);
        string ObterUltimoUsuarioPush();
        void SalvarUltimoUsuarioPush(string ultimoUsuarioPush);
    }
}
