/*
 * Wraps one album card entry. Year, season and team come straight from that entry. Personal ID,
 * rarity and pitcher status come from a player record that is looked up by template ID on first
 * use and then kept.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

namespace PELDETRO.Album {

    public class PlayerCardForAlbumFilter {
        /// <summary>
        /// Set once in the constructor and never replaced, so ID, Year, SeasonID and OfficialTeam
        /// always describe the same entry.
        /// </summary>
        Tm_players_album_card_list_list m_albumParam;
        Tm_players_list m_playerParam;

        public PlayerCardForAlbumFilter(Tm_players_album_card_list_list param) {
            m_albumParam = param;
        }

        public ulong ID {
            get { return m_albumParam.players_template_id; }
        }

        public int PersonalID {
            get { return PlayerParam.personal_id; }
        }

        public int Year {
            get { return m_albumParam.players_year; }
        }

        public int SeasonID {
            get { return m_albumParam.season_id; }
        }

        public TeamID OfficialTeam {
            get { return (TeamID)m_albumParam.pb_team_id; }
        }

        public CardRarityRaw RarityRaw {
            get { return (CardRarityRaw)(PlayerParam.rarity); }
        }

        public bool IsTypePitcher {
            get { return Card_Ext.IsPitcher((CardMainPosition)PlayerParam.main_position); }
        }

        /// <summary>
        /// Caches the lookup. If GetPlayerData returns null, the field stays null and the next
        /// access looks it up again.
        /// </summary>
        Tm_players_list PlayerParam {
            get {
                // パラメータが取得できていない
                if (m_playerParam == null) {
                    // YTSパラメータから取得する
                    m_playerParam = YTSParams.GetPlayerData(m_albumParam.players_template_id);
                }
                return m_playerParam;
            }
        }
    }
}
