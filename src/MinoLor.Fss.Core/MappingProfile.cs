/*
 * Converts arrays of service rows into ShortLn items with one AutoMapper map built once in the
 * static constructor. Only four fields are set explicitly: lnDate, lnCode, lnState and lpuOgrn
 * feed DateOpen, Number, StateCode and LpuOgrn.
 */
using AutoMapper;
using MinoLor.Fss.Core.Fss2;
using MinoLor.Fss.Dto.BaseResult;
using MinoLor.Fss.Dto.Models.Fss2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MinoLor.Fss.Core
{
    internal  static class MappingProfile
    {
        private static Mapper MapperRowLNToShortLN;

        static MappingProfile()
        {
            MapperRowLNToShortLN = new Mapper(new MapperConfiguration(cfg =>
           {
               cfg.CreateMap<RowLNbySnils, ShortLn>()
           .ForMember(s => s.DateOpen, opt => opt.MapFrom(r => r.lnDate))
           .ForMember(s => s.Number, opt => opt.MapFrom(r => r.lnCode))
           .ForMember(s => s.StateCode, opt => opt.MapFrom(r => r.lnState))
           .ForMember(s => s.LpuOgrn, opt => opt.MapFrom(r => r.lpuOgrn));
           }));
        }

        public static async Task<IEnumerable<ShortLn>> ConvertRowListToShortListAsync(RowLNbySnils[] rows)
        {
            return await Task.Run(() =>
            {
                // Select is lazy, so Task.Run only builds the query; each row is mapped when the
                // caller enumerates the result, not inside the task.
                return rows.Select(row => MapperRowLNToShortLN.Map<RowLNbySnils, ShortLn>(row));
            });

        }
    }
}
