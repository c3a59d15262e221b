/*
 * Plain data for alliances: a member's standing, an alliance's public details, the player's
 * alliance as details plus members, and a ranked list of alliance details for one ranking type.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using jalnemex.core.extensions;
using jalnemex.strategy.league;

namespace jalnemex.strategy.alliance
{
    public class AllianceMember
    {
        public string Id;

        public string Name;

        public int Trophies;

        public LeagueType LeagueType;

        public AllianceMemberRankType MemberRank;

        public int Level;

        public int TroopsDonated;

        public int TroopsReceived;
    }

    public class AllianceInfo
    {
        public string Id;

        public string Name;

        public string Description;

        public string Location;

        public ClanType ClanType;

        public int MinimumTrophies;

        public string BadgeBackgroundId;

        public string BadgeIconId;
    }

    /// <summary>
    /// Info and Members start as new empty objects, so callers can read Info.Id at once; a null Id
    /// means the player has no alliance.
    /// </summary>
    public class AllianceModel
    {
        public AllianceInfo Info = new AllianceInfo();

        public List<AllianceMember> Members = new List<AllianceMember>();
    }

    public class AllianceTopModel
    {
        public AllianceTopType Type;

        public List<AllianceInfo> Alliances = new List<AllianceInfo>();
    }
}
