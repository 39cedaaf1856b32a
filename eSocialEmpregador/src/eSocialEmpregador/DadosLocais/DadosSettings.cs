/*
 * Wraps Xamarin.Essentials Preferences for a mock flag, a biometrics flag, a per-CPF edit-message
 * flag, a push token and the last push user. Each value is read with a default when it was never
 * saved. The class also checks storage permission through Plugin.Permissions and asks for it when
 * needed.
 */
using eSocialEmpregador.CustomRenderers;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace eSocialEmpregador.DadosLocais
{
    public class DadosSettings : IDadosSettings
    {
        private const string settingMockLigado = "isMockLigado";
        private const string settingBiometriaLigada = "isBiometriaLigada";
        private const string settingExibirMsgEdicao = "exibirMsgEdicao";
        private const string settingTokenPushFCM = "tokenPushFCM";
        private const string settingUltimoUsuarioPush = "ultimoUsuarioPush";

        public bool IsMockLigado()
        {
            return Preferences.Get(settingMockLigado, false);
        }

        public void SalvarMockLigado(bool mockLigado)
        {
            Preferences.Set(settingMockLigado, mockLigado);
        }

        public bool IsBiometriaLigada()
        {
            return Preferences.Get(settingBiometriaLigada, false);
        }

        public void SalvarUsarBiometria(bool biometriaLigada)
        {
            Preferences.Set(settingBiometriaLigada, biometriaLigada);
        }

        public bool ExibirMsgEdicao(string cpf)
        {
            // The key is the base name with the CPF appended, so cpf "123" uses
            // exibirMsgEdicao123, and a null cpf uses the bare base key. An unsaved flag defaults
            // to true, so the message shows until it is switched off for that CPF.
            return Preferences.Get(settingExibirMsgEdicao + cpf, true);
        }

        public void SalvarExibirMsgEdicao(bool exibirMsgEdicaoRubricas, string cpf)
        {
            Preferences.Set(settingExibirMsgEdicao + cpf, exibirMsgEdicaoRubricas);
        }

        public async Task<bool> CheckPermissionArmazenamento()

        {
            // On Android with a major version of 13 or higher, the method returns true without
            // consulting the plugin at all.
            if (DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major >= 13) {
                return true;
            }

            var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.StoragePermission>();
            // A request is made only when the status is not Granted, and the answer to that
            // request decides the result, so a denial returns false.
            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var result = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.StoragePermission>();
                if (result == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        public string ObterTokenPushFCM()
        {
            // An unsaved token reads as an empty string rather than null.
            return Preferences.Get(settingTokenPushFCM, string.Empty);
        }

        public void SalvarTokenPushFCM(string tokenPush)
        {
            Preferences.Set(settingTokenPushFCM, tokenPush);
        }

        public string ObterUltimoUsuarioPush()
        {
            return Preferences.Get(settingUltimoUsuarioPush, string.Empty);
        }

        public void SalvarUltimoUsuarioPush(string ultimoUsuarioPush)
        {
            Preferences.Set(settingUltimoUsuarioPush, ultimoUsuarioPush);
        }
    }
}
